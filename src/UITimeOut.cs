/*
 * Time-out screen: its close button and the return key both quit the application.
 */
using UnityEngine;
using System.Collections;

public class UITimeOut : UIBase
{
	public override void HandleReturn ()
	{
		OnClick ("CloseBtn");
	}

    protected override IEnumerator OnShow()
    {
        yield return null;
    }
    protected override void OnClick(string n)
    {
        switch (n)
        {
            case"CloseBtn":
                Application.Quit();
                break;

        }
    }
}
