/*
 * Plays an intro sequence of SplashTimeControl children after an initial delay, then opens the
 * main menu. Skip opens the menu at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISplash : UIBase
{
    public float delay = 3;
    protected override IEnumerator OnShow()
    {
        int prevGroup = -1;
        SplashTimeControl[] cs = GetComponentsInChildren<SplashTimeControl>(true);
        for (int i = 0; i < cs.Length; i++)
        {
            cs[i].gameObject.SetActive(false);
        }
        List<SplashTimeControl> cache = new List<SplashTimeControl>();
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < cs.Length; i++)
        {
            // Consecutive children with the same group stay visible together, and a new group
            // hides the previous group's children. For groups 0, 0, 1, the first two show together
            // and both hide when the third appears. The last group stays visible.
            if (cs[i].group != prevGroup)
            {
                for (int j = 0; j < cache.Count; j++)
                {
                    cache[j].gameObject.SetActive(false);
                }
                cache.Clear();
            }
            
            prevGroup = cs[i].group;
            cs[i].gameObject.SetActive(true);
            cache.Add(cs[i]);
            yield return new WaitForSeconds(cs[i].duration);
        }
        GetUI<UIMain>().Open();
        yield return null;
    }

    protected override void OnClick(string n)
    {
        switch(n)
        {
            case "Skip":
                GetUI<UIMain>().Open();
                break;
        }
    }
}
