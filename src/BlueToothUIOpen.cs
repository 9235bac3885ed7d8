/*
 * Panel shown after connecting: it compares the block ids reported by the device with the six
 * required codes 13 to 18, shows which are placed and which are still missing, and on the device's
 * main button either opens level selection or flashes a wrong-answer panel. Handlers are attached
 * only while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//链接上了之后的界面
public class BlueToothUIOpen : UIBase {
    
    public GameObject wrongPanel;
    public GameObject g1, g2;
    public GameObject store, choose;

    private bool isRight = false;

    protected override IEnumerator OnShow() { 
        gameObject.SetActive(true);
        wrongPanel.SetActive(false);
        HandleBlock();
		yield return null;
	}

	protected override void OnClick(string n) { 
        switch(n) {
            case "CancelBtn":
                gameObject.SetActive(false);
                Back();
                break;
            case "BuyBtn":
                Application.OpenURL("http://www.toyshop.example/");
                break;
        }
    }

    void OnEnable() { 
        // Paired with OnDisable so the events stop reaching this panel while it is inactive.
        BlueToothManager.instance.blockUpdateEvent += HandleBlock;
        BlueToothManager.instance.mainClickEvent += HandleBlue;
    }

    void OnDisable() {
        BlueToothManager.instance.blockUpdateEvent -= HandleBlock;
        BlueToothManager.instance.mainClickEvent -= HandleBlue;
    }

    private void HandleBlock() {
        var rst = BlueToothManager.instance.rst;
        g1.SetActive(rst.Length == 0);
        // Each required code can be matched once: for rst {13, 13, 20} the slots become {13, -1,
        // -1}, needCodes keeps 14 to 18, and isRight is false.
        var needCodes = new List<int>() { 13, 14, 15, 16, 17, 18 };
        var myBlocks = new List<int>();
        // Only the first six reported blocks fill slots; extra ones are ignored.
        for (int i = 0; i < 6 && i < rst.Length; i++) {
            int code = rst[i];
            int index = needCodes.IndexOf(code);
            if(index >= 0) {
                myBlocks.Add(code);
                needCodes.RemoveAt(index);
            }
            else {
                myBlocks.Add(-1);
            }
        }
        isRight = needCodes.Count == 0;
        g2.SetActive(isRight);
        
        for (int i = 13; i < 19; i++) {
            var index = needCodes.IndexOf(i);
            var trans = store.transform.Find("B" + i);
            // Store icons show the blocks still missing.
            trans.gameObject.SetActive(index >= 0);
        }
        for (int i = 0; i < 6; i++) {
            var trans = choose.transform.GetChild(i);
            // Slots past the reported count are hidden; -1 slots show their W marker, and matched
            // slots take the sprite of the store icon named B plus the code.
            if(i >= myBlocks.Count) {
                trans.gameObject.SetActive(false);
            }
            else {
                trans.gameObject.SetActive(true);
                var index = myBlocks[i];
                if(index == -1) {
                    trans.Find("W").gameObject.SetActive(true);
                }
                else {
                    trans.Find("W").gameObject.SetActive(false);
                    trans.GetComponent<Image>().sprite = store.transform.Find("B" + index).GetComponent<Image>().sprite;
                }
            }
        }
        AudioManager.instance.PlayEffect("btn");
    }

    private void HandleBlue() {
        if(isRight)
            HandleSuc();
        else {
            // Restarting the coroutine makes each wrong press start a fresh two-second display.
            StopAllCoroutines();
            StartCoroutine(HandleFail());
        }
        AudioManager.instance.PlayEffect("btn");
    }

    private void HandleSuc() {
        UIBase.GetUI<UISelectLevel>().Open();
        Close();
    }

    IEnumerator HandleFail() {
        wrongPanel.SetActive(true);
        var sa = wrongPanel.GetComponent<ScaleAnimation>();
		var aa = wrongPanel.GetComponent<AlphaAnimation>();
		sa.isClock = aa.isClock = true;
		sa.Play(); aa.Play();
		yield return new WaitForSeconds(2f);
		sa.isClock = aa.isClock = false;
		sa.Play(); aa.Play();
    }
}
