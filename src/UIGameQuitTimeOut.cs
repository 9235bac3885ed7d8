/*
 * A time-out dialog whose close button and return key both close it and open level selection.
 */
using UnityEngine;
using System.Collections;

public class UIGameQuitTimeOut : UIBase
{
    public override void HandleReturn()
    {
        OnClick("CloseBtn");
    }

    protected override IEnumerator OnShow()
    {
        yield return null;
    }
    protected override void OnClick(string n)
    {
        switch (n)
        {
            case "CloseBtn":
                Close();
                GetUI<UISelectLevel>().Open();
                break;
        }
    }
}
