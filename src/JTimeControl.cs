using UnityEngine;

/// <summary>
/// The play-time limit: once the registered minutes have run, onTimeOut is called once.
/// </summary>
public class JTimeControl : MonoBehaviour
{
    public static JTimeControl instance;

    float endTime = -1;
    System.Action onTimeOut;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// time is in minutes, -1 for no limit; a new call replaces the last one.
    /// </summary>
    public void Register(float time, System.Action onTimeOut)
    {
        this.onTimeOut = onTimeOut;
        endTime = time < 0 ? -1 : Time.time + time * 60;
    }

    void Update()
    {
        if (endTime >= 0 && Time.time >= endTime)
        {
            endTime = -1;
            onTimeOut();
        }
    }
}
