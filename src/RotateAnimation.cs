/*
 * Turns the object by blending each local Euler angle from "from" to "to" as the tween plays.
 */
using UnityEngine;

public class RotateAnimation : TTweenAnimation
{
    public Vector3 from;
    public Vector3 to;

    protected override void TweenPlayIntervarl(float value)
    {
        transform.localEulerAngles = Vector3.Lerp(from, to, value);
    }
}
