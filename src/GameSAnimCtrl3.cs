/*
 * Stages the third game. The level sits in a box that scales in, two hands move in, and a machine
 * fades in and out around the toy's appearance. After a solve, the hands move out before Finish.
 */
using UnityEngine;
using System.Collections;

public class GameSAnimCtrl3 : GameSAnimCtrlBase
{
	public Animation handMagic1;
	public Animation handMagic2;
	public Animation handMachine;
	public GameObject box;
	ScaleAnimation boxSa;
	void Awake()
	{
		boxSa = box.GetComponent<ScaleAnimation> ();
	}

	public override void StartLevel ()
	{
		base.StartLevel ();

		level.transform.SetParent (box.transform, false);
		level.transform.localPosition = Vector3.zero;

		ResetLevel ();
		handMagic1.Play ();
		// Each clip is posed at its first frame and stopped, so hands and machine wait at the
		// start of their entry clips.
		handMagic1 ["MoveIn"].time = 0;
		handMagic1.Sample ();
		handMagic1.Stop ();
		handMagic2.Play ();
		handMagic2 ["MoveIn"].time = 0;
		handMagic2.Sample ();
		handMagic2.Stop ();
		handMachine.Play ();
		handMachine ["FadeIn"].time = 0;
		handMachine.Sample ();
		handMachine.Stop ();


		StartCoroutine (PlayStartAnim ());
	}

	void ResetLevel()
	{
		level.RandomToy ();
		var p = level.toy.transform.position;
		// Sets the toy's world depth to 1.2 after scrambling; the other games set its height
		// instead.
		p.z = 1.2f;
		level.toy.transform.position = p;
	}

	IEnumerator PlayStartAnim ()
	{
        isPause = true;
        boxSa.Play();
        yield return new WaitForSeconds(0.3f);
        PlayOnce ("MoveIn", handMagic1);
        PlayOnce ("MoveIn", handMagic2);
        AudioManager.instance.PlayEffect("g3woodstart");
        yield return new WaitForSeconds(1.5f);
        AudioManager.instance.PlayEffect("g3woodhandle");
        yield return new WaitForSeconds(1f);
        PlayOnce("FadeIn", handMachine);
        yield return new WaitForSeconds(0.6f);
        level.toy.gameObject.SetActive(true);
        level.PlayStartAnim();
        yield return new WaitForSeconds(1f);
        PlayOnce("FadeOut", handMachine);
        // The pause spans about 4.4 seconds of waits; clearing it applies any pending block input.
        isPause = false;
    }

	protected override IEnumerator YieldPlaySucAnim ()
	{
		isPause = true;
		// overLay 6 places the toy six units from its start, on the side away from where it stood.
		level.PlaySucAnim (6f);
		yield return new WaitForSeconds (0.7f);
		PlayOnce ("MoveOut", handMagic1);
		PlayOnce ("MoveOut", handMagic2);
        AudioManager.instance.PlayEffect("g3woodunhandle");
        yield return new WaitForSeconds (1f);
		UIBase.GetUI<UIGame>().Finish ();
		isPause = false;
	}
}
