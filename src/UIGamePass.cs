/*
 * Shows the level-complete screen: the level number, stars revealed one by one, and an endless
 * shower of randomly placed gift sprites. Show records the level before opening. While the screen
 * is visible, a Bluetooth click continues to the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIGamePass : UIBase
{
    public GameObject[] stars;
    public GameObject[] giftPrefabs;
    public Text levelLabel;

    int lv;
	List<GameObject> gifts = new List<GameObject> ();
    protected override IEnumerator OnShow()
    {
        BlueToothManager.instance.mainClickEvent = HandleBlue;
        yield return null;
    }

    /// <summary>
    /// Assigning null clears any mainClickEvent handler, not only this one.
    /// </summary>
    void OnDisable()
    {
        BlueToothManager.instance.mainClickEvent = null;
    }

    void HandleBlue()
    {
        OnClick("ContinueBtn");
    }

    public override void HandleReturn ()
	{
        OnClick("ReturnBtn");
	}

    protected override void OnClick(string n)
    {
        switch(n)
        {
            case"ReturnBtn":
                Close();
                GetUI<UISelectLevel>().Open();
                break;
            case"ReplayBtn":
                Back();
                GetUI<UIGame>().StartLevel(lv);
                break;
            case"ContinueBtn":
                Back();
                // Continue starts the next level by pre-incrementing lv, while Replay reuses the
                // same lv.
                GetUI<UIGame>().StartLevel(++lv);
                break;
        }
    }

    public void Show(int lv, int star)
    {
        this.lv = lv;
        Open();

		for (int i = 0; i < gifts.Count; i++) {
			// The Unity null check skips gifts that their own 7-second timer has already
			// destroyed.
			if (gifts [i]) {
				Destroy (gifts[i]);
			}
		}
		gifts.Clear ();
        levelLabel.text = lv.ToString();


        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }
        StartCoroutine(YieldShowStar(star));

        StartCoroutine(ShowGift());
    }

    IEnumerator ShowGift()
    {
        while(true)
        {
            // Each round spawns two gifts, then waits 0.2–0.5 s. The loop ends only when the
            // object is deactivated.
            for(int i = 0; i < 2; i++)
            {
                StartCoroutine(ShowSingleGift());
            }
            yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));
        }
    }

    IEnumerator ShowSingleGift()
    {
        int index = Random.Range(0, giftPrefabs.Length);
        GameObject o = Instantiate(giftPrefabs[index]);
        gifts.Add(o);
        o.transform.SetParent(giftPrefabs[index].transform.parent, true);
        o.SetActive(true);
        o.transform.localScale = Vector3.one * Random.Range(0.5f, 1);
        o.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
        // Integer Random.Range excludes its maximum, so x lands in -800..799 and the angle in
        // 0..359.
        o.transform.localPosition = new Vector3(Random.Range(-800, 800), 0, 0);

        RTLineAnimation rta = o.GetComponent<RTLineAnimation>();
        rta.from.y = Random.Range(500, 900);
        rta.duration = Random.Range(5f, 7f);
        rta.Play();

        // Seven seconds covers the longest animation duration. If the screen closes first, the
        // gift stays until the next Show destroys it.
        yield return new WaitForSeconds(7);
        Destroy(o);
    }

    IEnumerator YieldShowStar(int star)
    {
        // A 3-star result lights the stars at 1.0, 1.2 and 1.4 s after this coroutine starts.
        yield return new WaitForSeconds(1);
        for (int i = 0 ; i < star; i++)
        {
            stars[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
