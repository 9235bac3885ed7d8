using UnityEngine;
using System.Collections;

/// <summary>
/// A tween over duration seconds: isClock plays from "from" to "to", otherwise back. A frame is a
/// point of the play from 0 to 1.
/// </summary>
public abstract class TTweenAnimation : MonoBehaviour
{
    public float duration = 0.3f;
    public bool isClock = true;

    Coroutine playing;

    public void Play()
    {
        Play(0);
    }

    public virtual void Play(float frame)
    {
        Stop(frame);
        playing = StartCoroutine(YieldPlay(frame));
    }

    /// <summary>
    /// Puts the tween at frame and stops it.
    /// </summary>
    public void Stop(float frame = 0)
    {
        if (playing != null)
        {
            StopCoroutine(playing);
            playing = null;
        }
        TweenPlayIntervarl(isClock ? frame : 1 - frame);
    }

    /// <summary>
    /// Plays from the start and ends when done.
    /// </summary>
    public IEnumerator YieldPlay()
    {
        Play();
        yield return playing;
    }

    IEnumerator YieldPlay(float frame)
    {
        float start = Time.time - frame * duration;
        while (true)
        {
            float f = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
            TweenPlayIntervarl(isClock ? f : 1 - f);
            if (f >= 1)
            {
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Applies the tween at value: 0 is "from", 1 is "to".
    /// </summary>
    protected abstract void TweenPlayIntervarl(float value);
}
