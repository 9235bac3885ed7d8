using UnityEngine;

public static class TVUtils
{
    /// <summary>
    /// A TV box is driven by a remote and has no touch screen.
    /// </summary>
    public static bool isTV()
    {
        return !Input.touchSupported;
    }
}
