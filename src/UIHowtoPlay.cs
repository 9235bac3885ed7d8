/*
 * Pages through help panels, showing one at a time and going back to the first whenever the screen
 * opens.
 */
using UnityEngine;
using System.Collections;

public class UIHowtoPlay : UIBase
{
    public GameObject[] gs;

    int index = 0;
    protected override IEnumerator OnShow()
    {
        index = 0;
        ShowIndex();
        yield return null;
    }

    public override void HandleReturn ()
	{
		OnClick ("btn_close");
	}

    protected override void OnClick (string n)
	{
		switch (n) {
		case "btn_close":
			Back ();
			break;
		case "btn_left":
			// Paging wraps around. With three panels, left from index 0 goes to 2, and right from
			// 2 goes to 0.
			index--;
			if (index < 0) {
				index = gs.Length - 1;
			}
			ShowIndex ();
			break;
		case "btn_right":
			index++;
			if (index >= gs.Length) {
				index = 0;
			}
			ShowIndex ();
			break;
		}
	}

    void ShowIndex()
    {
        for(int i = 0; i < gs.Length; i++)
        {
            gs[i].gameObject.SetActive(index == i);
        }
    }
}
