using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps the Image through its sprites.
/// </summary>
public class ImageAnimation : TTweenAnimation
{
    public Sprite[] sprites;

    protected override void TweenPlayIntervarl(float value)
    {
        GetComponent<Image>().sprite = sprites[Mathf.Min((int)(value * sprites.Length), sprites.Length - 1)];
    }
}
