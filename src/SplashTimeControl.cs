using UnityEngine;

/// <summary>
/// One item of the splash: items of one group show together, each for its duration in seconds.
/// </summary>
public class SplashTimeControl : MonoBehaviour
{
    public int group;
    public float duration = 1;
}
