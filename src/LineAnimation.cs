/*
 * Moves the object's local position in a straight line from "from" to "to" as the tween plays.
 */
using UnityEngine;

public class LineAnimation : TTweenAnimation
{
    public Vector3 from;
    public Vector3 to;

    protected override void TweenPlayIntervarl(float value)
    {
        transform.localPosition = Vector3.Lerp(from, to, value);
    }
}
