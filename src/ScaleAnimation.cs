/*
 * Scales the object from "from" to "to", by default growing it from nothing to full size.
 */
using UnityEngine;

public class ScaleAnimation : TTweenAnimation
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.one;

    protected override void TweenPlayIntervarl(float value)
    {
        transform.localScale = Vector3.Lerp(from, to, value);
    }
}
