/*
 * Quit dialog: the return key exits the application, and CloseBtn goes back to the previous
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIMainQuit : UIBase {
    protected override IEnumerator OnShow()
    {
        yield return null;
    }

    public override void HandleReturn ()
	{
        Application.Quit();
        Debug.Log("quit");
	}

    protected override void OnClick (string n)
	{
		switch (n) {
		case "CloseBtn":
            Back();
			break;
		}
	}
}
