/*
 * Runs the first game's staging around a GameLevel. A one-level setup uses the small wooden box
 * and cap; a two-level setup uses the larger box, whose LineAnimation plays between levels.
 * StartLevel picks the box, parents the level under its Box child, scrambles the toy and starts
 * the intro. YieldPlaySucAnim either advances to the second level or plays the closing sequence
 * and calls Finish.
 */
using UnityEngine;
using System.Collections;

public class GameSAnimCtrl1 : GameSAnimCtrlBase
{
	private GameObject cap;
	public Animation handMagic1;
	public Animation handMagic2;
	public Animation handBtn;
	public Animation handBox;
	public Animation btn;
	public GameObject handBigBox;
	public GameObject handSmallBox;
	public GameObject wood1;
	public GameObject wood2;
	/// <summary>
	/// Assigned only in the two-level branch, which is also the only path that plays it.
	/// </summary>
	private LineAnimation la;

	public override void StartLevel ()
	{
		base.StartLevel ();
		GameObject wood;
		if(levels.Length==2)//两层
		{
			wood1.gameObject.SetActive(false);
			wood2.gameObject.SetActive(true);
			handBigBox.SetActive(true);
			handSmallBox.SetActive(false);
			cap = handBigBox;
			wood = wood2;
			la = wood.GetComponent<LineAnimation>();
			la.Stop(0);
		}
		else
		{
			wood1.gameObject.SetActive(true);
			wood2.gameObject.SetActive(false);
			handBigBox.SetActive(false);
			handSmallBox.SetActive(true);
			cap = handSmallBox;
			wood = wood1;
		}
		// Keeps local transforms (worldPositionStays false), then centres the level in the box.
		level.transform.SetParent (wood.transform.Find ("Box"),false);
		level.transform.localPosition =Vector3.zero;

		ResetLevel ();


		StartCoroutine (PlayStartAnim ());
		handBox.Play();
		// Posing the box hand at the first frame of its clip and stopping it leaves the hand still
		// until the closing sequence.
		handBox["Take 001"].time=0;
		handBox.Sample();
		handBox.Stop();
	}

	void ResetLevel()
	{
		// Level 1 always gets the same scramble; later levels get a random one.
		if(lv==1)
		level.RandomToy1 ();
		else
		level.RandomToy ();
		var p = level.toy.transform.position;
		// Lifts the toy after scrambling; PlaySucAnim(0) later moves it back to the local position
		// captured in Awake.
		p.y = 2.8f;
		level.toy.transform.position = p;
	}

	IEnumerator PlayStartAnim ()
	{
		isPause = true;
		handMagic1.transform.localPosition=Vector3.zero;
		handMagic2.transform.localPosition=Vector3.zero;
		PlayOnce (handMagic1);
		PlayOnce (handMagic2);
	    AudioManager.instance.PlayEffect("g1m1");
		yield return new WaitForSeconds (1.5f);
		level.toy.gameObject.SetActive (true);
		level.PlayStartAnim ();
		// Clearing the pause applies the block state read while the intro ran.
		isPause = false;
	}

	protected override IEnumerator YieldPlaySucAnim ()
	{
		isPause = true;
		level.PlaySucAnim (0);
		yield return new WaitForSeconds (0.7f);
		if(levels.Length==2&&level==levels[0])//到合上时，要求把盒子慢下一半，让小孩有感觉。
		{
			AudioManager.instance.PlayEffect("g1move");
			la.Play();
			yield return new WaitForSeconds (1f);
			// Swaps in the second layer; when isPause is cleared below, the base class applies the
			// current blocks to it.
			level = levels[1];
			ResetLevel ();
			level.toy.gameObject.SetActive (true);
			level.PlayStartAnim();
		}
		else//结束
		{
        AudioManager.instance.PlayEffect("g1m2");
		PlayOnce (handBtn);
		yield return new WaitForSeconds (0.6f);
		AudioManager.instance.PlayEffect("g1btn");
		PlayOnce (btn);
		yield return new WaitForSeconds (0.4f);
		LeanTween.moveLocal (handMagic1.gameObject, Vector3.up * 2f, 0.5f);
		LeanTween.moveLocal (handMagic2.gameObject, Vector3.up * 2f, 0.5f);
		yield return new WaitForSeconds (0.5f);
        AudioManager.instance.PlayEffect("g1m3");
		PlayOnce (handBox);
		yield return new WaitForSeconds (0.72f);
		GameObject cl = Instantiate (cap);
		 cl.transform.SetParent (level.transform,true);
		cl.transform.localPosition = new Vector3 (0.005f, 0.1f, 0);
		// The cloned cap is scaled up to fit the big box.
		float scale = cap == handBigBox?1.426f:1f;
		cl.transform.localScale = Vector3.one * scale;
		cl.transform.localEulerAngles = Vector3.zero;
		cap.gameObject.SetActive (false);
		yield return new WaitForSeconds (1f);
		UIBase.GetUI<UIGame>().Finish ();
		}
		isPause = false;
	}
}
