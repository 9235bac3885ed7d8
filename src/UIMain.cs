/*
 * The main menu's buttons open the splash, help and time-limit screens. Play or a Bluetooth click
 * goes to level selection, or to the Bluetooth prompt if level selection has never been shown.
 * Start initialises the Bluetooth connection UI once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIMain : UIBase
{
    void Start()
    {
        GetUI<BlueToothUIConnect>().Init();
    }

    protected override IEnumerator OnShow()
    {
        // The handler is subscribed with += and removed in OnDisable, so other handlers on the
        // event are kept.
        BlueToothManager.instance.mainClickEvent += HandleBlue;
        yield return null;
    }

    void OnDisable()
    {
        BlueToothManager.instance.mainClickEvent -= HandleBlue;
    }

    void HandleBlue()
    {
        UISelectLevel ui = GetUI<UISelectLevel>();
        if (ui.haveBeenJoin)
        {
            gameObject.SetActive(false);
            ui.Open();
        }
        else
        {
            GetUI<BlueToothUIOpen>().Open();
        }
    }

    protected override void OnClick(string n)
    {
        switch (n)
        {
            case "BtnMovie":
                GetUI<UISplash>().Open();
                break;
            case "BtnHelp":
                GetUI<UIHowtoPlay>().Open();
                break;
            case "BtnTime":
                GetUI<UITimeControl>().Open();
                break;
            case "BtnPlay":
               HandleBlue();
                break;
        }
    }

	public override void HandleReturn ()
	{
		GetUI<UIMainQuit> ().Open ();
	}
}
