/*
 * Runs one level: it picks the mini-game for the level's range, starts that game's music and a
 * 120-second countdown, and routes Bluetooth clicks and block updates to the game while play is
 * active. The stars shown during play follow the remaining time. Finish saves the result and opens
 * the pass screen, or opens UICross on level 50.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIGame : UIBase
{
    public GameSAnimCtrlBase[] games;
    GameSAnimCtrlBase game;
	public Image time;
    public GameObject[] stars;
    public Text lvLabel;
	float currentTime;
	public bool isPlaying = false;
    int lv;

    int[] gameLvRange = new int[] { 20, 40, 50 };
    string[] gameMusics = new string[] {
        "g1bg",
        "g2bg",
        "g3bg"
    };
    float totalTime = 120;

    public void StartLevel(int lv)
    {
        JModel.SaveNearLv(lv);
        this.lv = lv;
        for (int i = 0; i < games.Length; i++)
        {
            games[i].gameObject.SetActive(false);
        }
        // Levels 1–20 use game 0, 21–40 use game 1 and 41–50 use game 2. Level 35 fails 35 <= 20
        // and matches 40, so game 1 and g2bg play. A level above 50 activates no game.
        for(int i = 0; i < gameLvRange.Length; i++)
        {
            if(lv <= gameLvRange[i])
            {
                games[i].gameObject.SetActive(true);
                games[i].LoadLevel(lv);
                game = games[i];
                AudioManager.instance.PlayMusic(gameMusics[i]);
                break;
            }
        }

		isPlaying = true;
		currentTime = totalTime;
        lvLabel.text = lv.ToString();
        GetUI<UIGameGuide>().Close();
        if(lv == 1)
        {
            StartCoroutine(YieldPlayGuide());
        }

        // Assigning rather than adding replaces any other mainClickEvent handler. OnHide clears
        // both handlers.
        BlueToothManager.instance.mainClickEvent = () =>
        {
            if (!isPlaying || game.isPause) return;
            game.HandleButton();
        };
        BlueToothManager.instance.blockUpdateEvent = HandleBlockUpdateEvent;
    }

    IEnumerator YieldPlayGuide()
    {
        isPlaying = false;
        GetUI<UIGameGuide>().Open();
        // The timer stays stopped for 67 s, close to the 66.4 s that the guide's OnShow waits in
        // total, then restarts from full.
        yield return new WaitForSeconds(67);
        currentTime = totalTime;
        isPlaying = true;
    }

    int GetStar()
    {
        // With 120 s in total, 78 s or more left gives 3 stars and 48 s or more gives 2. For
        // example, 60 s left gives 0.5, so 2 stars.
        float p = currentTime / totalTime;
        if(p >= 0.65f)
        {
            return 3;
        }
        if(p >= 0.4f)
        {
            return 2;
        }
        return 1;
    }

	void Update ()
    {
        if (!isPlaying) return;
		currentTime -= Time.deltaTime;
		currentTime = Mathf.Max (currentTime, 0f);
		time.fillAmount = currentTime / totalTime;
        int star = GetStar();
        stars[2].gameObject.SetActive(star >= 3);
        stars[1].gameObject.SetActive(star >= 2);
	}

    public void Finish()
    {
        if(lv == 50)
        {
            GetUI<UICross>().Open();
        }
        else
        {
            JModel.SaveScore(lv, GetStar(), true);
            GetUI<UIGamePass>().Show(lv, GetStar());
        }
        isPlaying = false;
    }

    protected override IEnumerator OnShow()
    {
        yield return null;
    }

    void HandleBlockUpdateEvent()
    {
        if (!isPlaying || game.isPause) return;
        game.HandleCtrl(isPlaying);
    }

    protected override void OnHide ()
    {
        BlueToothManager.instance.mainClickEvent = null;
        BlueToothManager.instance.blockUpdateEvent = null;
    }

	public override void HandleReturn ()
	{
		OnClick ("BackBtn");
	}

    protected override void OnClick(string n)
    {
        switch(n)
        {
            case"BackBtn":
                GetUI<UIGameQuit>().Open();
                break;
        }
    }
}
