/*
 * Holds a loading screen for 1.5 s plus one fade animation, then closes itself. ButtonControllers
 * is disabled throughout and re-enabled right after Back.
 */
using UnityEngine;
using System.Collections;

public class UILoading : UIBase
{
    public AlphaAnimation aa;
    protected override IEnumerator OnShow()
    {
        ButtonControllers.instance.enabled = false;
        aa.Stop(0);
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(aa.YieldPlay());
        Back();
        ButtonControllers.instance.enabled = true;
        yield return null;
    }

    protected override void OnClick(string n)
    {
    }
}
