using UnityEngine;

/// <summary>
/// Moves a RectTransform's anchoredPosition from "from".y to "to".y; x stays where it is placed.
/// </summary>
public class RTLineAnimation : TTweenAnimation
{
    public Vector3 from;
    public Vector3 to;

    protected override void TweenPlayIntervarl(float value)
    {
        RectTransform rt = transform as RectTransform;
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, Mathf.Lerp(from.y, to.y, value));
    }
}
