/*
 * Search-and-connect panel: it opens while no device is connected, goes back on connect, reopens
 * on disconnect, and disables ButtonControllers while shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// 搜索连接界面
public class BlueToothUIConnect : UIBase {

    public Button researchBtn;
    public BlueToothBatteryManager batteryMng;

    public void Init() {
        // Needs BlueToothManager.Init to have run, since instance is used directly.
        researchBtn.onClick.AddListener(BlueToothManager.instance.ConnectBlue);
        if(!BlueToothManager.instance.isConnect) {
            Open();
        }
        BlueToothManager.instance.connectEvent += () => {
            Back();
        };
        BlueToothManager.instance.disconnectEvent += () => {
            Open();
        };
        batteryMng.gameObject.SetActive(true);
    }
    
    protected override IEnumerator OnShow() { 
		ButtonControllers.instance.enabled = false;
		yield return null;
	}

    protected override void OnHide() {
		base.OnHide();
		ButtonControllers.instance.enabled = true;
	}
}
