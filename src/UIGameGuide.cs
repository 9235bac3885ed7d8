/*
 * Plays a timed tutorial while shown. After a 3-second pause it starts the narration audio and
 * shows an overview, then two animated examples, then a second panel whose parts appear in stages.
 * OnShow drives the whole sequence with waits, and closing the screen stops the audio and, by
 * deactivating the object, the sequence itself.
 */
using UnityEngine;
using System.Collections;

public class UIGameGuide : UIBase {

    public AudioSource audio;
    public GameObject panel1, panel2;

    public GameObject all;
    public GameObject p90;
    public GameObject p180;

    public ImageAnimation ia90, ia180;

    public GameObject b1;
    public RTLineAnimation b2;
    public RTLineAnimation b3;

    protected override IEnumerator OnShow()
    {
        panel1.gameObject.SetActive(false);
        panel2.gameObject.SetActive(false);
        yield return new WaitForSeconds(3);
        audio.Play();
        panel1.gameObject.SetActive(true);
        panel2.gameObject.SetActive(false);

        all.gameObject.SetActive(true);
        p90.gameObject.SetActive(false);
        p180.gameObject.SetActive(false);

        yield return new WaitForSeconds(30);

        all.gameObject.SetActive(false);
        p90.gameObject.SetActive(true);
        // ia90 is stopped while p90 is first shown and is only played 7 s later. ia180 repeats
        // this with a 6 s lead-in.
        ia90.Stop(0);
        yield return new WaitForSeconds(7);

        ia90.Play();
        yield return new WaitForSeconds(9);

        p90.gameObject.SetActive(false);
        p180.gameObject.SetActive(true);
        ia180.Stop(0);

        yield return new WaitForSeconds(6);
        ia180.Play();
        yield return new WaitForSeconds(10);

        panel1.gameObject.SetActive(false);
        panel2.gameObject.SetActive(true);
        b1.gameObject.SetActive(false);
        b2.gameObject.SetActive(false);
        b3.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.4f);
        // b2 and b3 are activated and stopped at once, stay still for 1 s, and start playing after
        // b1 appears.
        b2.gameObject.SetActive(true);
        b3.gameObject.SetActive(true);

        b2.Stop();
        b3.Stop();

        yield return new WaitForSeconds(0.5f);
        b1.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        b2.Play();
        b3.Play();

        yield return null;
    }

    protected override void OnHide ()
    {
        audio.Stop();
        base.OnHide ();
    }

    protected override void OnClick (string n)
	{
	}
}
