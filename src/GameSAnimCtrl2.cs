/*
 * Stages the second game around a box. At start the box turns with isClock set while its first
 * FantasyLineAnimation plays, then the toy appears. After a solve the box turns with isClock
 * cleared while the second line animation plays, then Finish is called.
 */
using UnityEngine;
using System.Collections;

public class GameSAnimCtrl2 : GameSAnimCtrlBase
{
	public GameObject box;
    FantasyLineAnimation fla1;
    FantasyLineAnimation fla2;
    RotateAnimation ra;
    void Awake()
	{
		// Requires at least two FantasyLineAnimation components on the box; the first opens the
		// level and the second closes it.
		FantasyLineAnimation[] flas = box.GetComponents<FantasyLineAnimation>();
		fla1 = flas[0];
		fla2 = flas[1];
		ra = box.GetComponent<RotateAnimation>();
	}

	public override void StartLevel ()
	{
		base.StartLevel ();
        box.transform.localPosition = Vector3.zero;
        box.transform.localEulerAngles = Vector3.zero;

		level.transform.SetParent (box.transform, false);
		level.transform.localPosition = Vector3.zero;
		level.transform.localScale = Vector3.one;

		ResetLevel ();


		StartCoroutine (PlayStartAnim ());
	}

	void ResetLevel()
	{
		level.RandomToy ();
		var p = level.toy.transform.position;
		// Lifts the toy to world height 2.9 after scrambling; the success move with overLay 3
		// carries it past its start.
		p.y = 2.9f;
		level.toy.transform.position = p;
	}

	IEnumerator PlayStartAnim ()
	{
        isPause = true;
        ra.isClock = true;
        ra.Play();
        yield return StartCoroutine(fla1.YieldPlay());
        yield return new WaitForSeconds(0.2f);
        level.toy.gameObject.SetActive(true);
        level.PlayStartAnim();
        isPause = false;
    }

	protected override IEnumerator YieldPlaySucAnim ()
	{
		isPause = true;
		level.PlaySucAnim (3f);
		yield return new WaitForSeconds (1f);
		ra.isClock = false;
		ra.Play ();
		yield return StartCoroutine(fla2.YieldPlay ());
		UIBase.GetUI<UIGame>().Finish ();
		isPause = false;
	}
}
