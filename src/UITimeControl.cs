/*
 * Lets the player pick a time limit of 15, 30 or 60, or the All option, which passes -1. Each
 * choice sets its toggle, redraws every button's S marker from its toggle, and registers the limit
 * with JTimeControl together with a callback that opens UITimeOut.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UITimeControl : UIBase
{
    public Button ball;
    public Button b15;
    public Button b30;
    public Button b60;

    public Toggle tall;
    public Toggle t15;
    public Toggle t30;
    public Toggle t60;

    void Start()
    {
        // Start registers -1, the same value as All, before any choice is made.
        SetTime(-1);
    }
    protected override IEnumerator OnShow()
    {
        yield return null;
    }

    public override void HandleReturn ()
	{
		OnClick ("CloseBtn");
	}

    protected override void OnClick(string n)
    {
        switch (n)
        {
            // Each case turns its toggle on before SetTime, so the S markers redraw from the
            // updated toggles.
            case"BAll":
                tall.isOn = true;
                SetTime(-1);
                break;
            case"B15":
                t15.isOn = true;
                SetTime(15);
                break;
            case"B30":
                t30.isOn = true;
                SetTime(30);
                break;
            case"B60":
                t60.isOn = true;
                SetTime(60);
                break;

            case"CloseBtn":
                Back();
                break;
        }
    }

    /// <summary>
    /// The Handle_ methods repeat the matching OnClick cases.
    /// </summary>
    void Handle_BAll()
    {
        tall.isOn = true;
        SetTime(-1);
    }
    void Handle_B15()
    {
        t15.isOn = true;
        SetTime(15);
    }
    void Handle_B30()
    {
        t30.isOn = true;
        SetTime(30);
    }
    void Handle_B60()
    {
        t60.isOn = true;
        SetTime(60);
    }

    void UpdateButtonToggle(Toggle t, Button b)
    {
        b.transform.Find("S").gameObject.SetActive(t.isOn);
    }

    void SetTime(float time)
    {
        UpdateButtonToggle(tall, ball);
        UpdateButtonToggle(t15, b15);
        UpdateButtonToggle(t30, b30);
        UpdateButtonToggle(t60, b60);
        JTimeControl.instance.Register(time, () =>
        {
            GetUI<UITimeOut>().Open();
        });
    }
}
