using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The start of the game, on the scene's root canvas: keeps every screen below it by type and
/// opens the splash.
/// </summary>
public class Begin : MonoBehaviour
{
    public static Begin instance;
    public Dictionary<System.Type, UIBase> map = new Dictionary<System.Type, UIBase>();

    void Awake()
    {
        // First, so BlueToothManager.instance exists before any Start subscribes to its events.
        BlueToothManager.Init();
        instance = this;
        // Screens start hidden, so inactive ones are taken too.
        UIBase[] uis = GetComponentsInChildren<UIBase>(true);
        for (int i = 0; i < uis.Length; i++)
        {
            map[uis[i].GetType()] = uis[i];
        }
    }

    void Start()
    {
        UIBase.GetUI<UISplash>().Open();
    }
}
