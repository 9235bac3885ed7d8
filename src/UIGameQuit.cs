/*
 * Confirms leaving a level. NextBtn and the return key close this dialog via Back, while CloseBtn
 * also closes the guide and opens level selection.
 */
using UnityEngine;
using System.Collections;

public class UIGameQuit : UIBase
{
	public override void HandleReturn ()
	{
		OnClick ("NextBtn");
	}

    protected override IEnumerator OnShow()
    {
        yield return null;
    }
    protected override void OnClick(string n)
    {
        switch(n)
        {
            case"NextBtn":
                Back();
                break;
            case"CloseBtn":
                Close();
                GetUI<UIGameGuide>().Close();
                GetUI<UISelectLevel>().Open();
                break;

        }
    }
}
