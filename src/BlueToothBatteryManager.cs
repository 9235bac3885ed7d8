/*
 * Shows low-battery tips when power is 20 or less and hides them above 20, driven by the manager's
 * power event; status keeps the pop-up sequence from restarting while it is already shown.
 */
using UnityEngine;
using System.Collections;

public class BlueToothBatteryManager : MonoBehaviour {

	private int status; //0未动 1动画中
	public GameObject tips1,tips2;

	void Start () { 
		tips1.gameObject.SetActive(false);
		tips2.gameObject.SetActive(false);
		status = 0;
		// Needs BlueToothManager.Init to have run first.
		BlueToothManager.instance.powerChangeEvent += UpdateBattery;
	}
	
	private void UpdateBattery() {
		int new_Power = BlueToothManager.instance.power;
		if(new_Power > 20) {
			//关闭协程
			StopAllCoroutines();
			tips1.gameObject.SetActive(false);
			tips2.gameObject.SetActive(false);
			status = 0;
		}
		else {
			StartCoroutine(YieldPop());
		}
	}

	/// <summary>
	/// Status stays 1 after this finishes, so later low readings do nothing until power rises above
	/// 20 and resets it.
	/// </summary>
	IEnumerator YieldPop() {
		if(status != 0)
			yield break;
		status = 1;
		tips1.gameObject.SetActive(true);
		var sa = tips1.GetComponent<ScaleAnimation>();
		var aa = tips1.GetComponent<AlphaAnimation>();
		sa.isClock = aa.isClock = true;
		sa.Play(); aa.Play();
		yield return new WaitForSeconds(1.8f);
		sa.isClock = aa.isClock = false;
		sa.Play(); aa.Play();
		tips2.gameObject.SetActive(true);
	}
}
