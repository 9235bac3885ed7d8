/*
 * Receives JSON status messages from the Bluetooth side, stores connection state, device id, block
 * ids and battery level, and raises a matching event for listeners; Init creates the single
 * instance that other components read through the static field.
 */
using System;
using System.Collections;
using UnityEngine;
using XUPorterJSON;

public class BlueToothManager : MonoBehaviour {

    [HideInInspector]
    public bool isConnect = false;
    [HideInInspector]
    public string did = "unknown";

    public Action connectEvent;
    public Action mainClickEvent;
    public Action blockUpdateEvent;
    public Action disconnectEvent;
    public Action powerChangeEvent;

    [HideInInspector]
    public int[] rst = new int[0]; //用来接上次存储的状态
    public int power = 0;

    public static BlueToothManager instance;

    /// <summary>
    /// Must run before anything subscribes through instance.
    /// </summary>
    public static void Init() {
        var obj = new GameObject("BlueToothMng");
        instance = obj.AddComponent<BlueToothManager>();
    }

    //处理消息
    public void HandleMsg(string json) {
        Debug.Log("Recevie Msg " + json);
        var tb = json.hashtableFromJson();
        // JSON numbers arrive as double, hence the double casts below; unknown types fall through
        // and are ignored.
        switch((string)tb["type"]) {
            case "connect":
                isConnect = true;
                did = (string)tb["data"];
                connectEvent?.Invoke();
                break;
            case "disconnect":
                isConnect = false;
                disconnectEvent?.Invoke();
                break;
            case "connect_fail":
                isConnect = false;
                break;
            case "button":
                double act = (double)tb["data"];
                // Only a value of 1 fires the click; other values, such as the 0 the simulator
                // sends right after it, are dropped.
                if(act == 1)
                    mainClickEvent?.Invoke();
                break;
            case "block":
                var bd = (ArrayList)tb["data"];
                // A fresh array replaces the old one; for data [13, 14], rst becomes {13, 14}.
                rst = new int[bd.Count];
                for (int i = 0; i < bd.Count; i++) {
                    double blockid = (double)bd[i];
                    rst[i] = (int)blockid;
                }
                blockUpdateEvent?.Invoke();
                break;
            case "power":
                double p = (double)tb["data"];
                // The cast truncates, so 19.9 becomes 19.
                power = (int)p;
                powerChangeEvent?.Invoke();
                break;
        }
    }

    #region jar外层接口
    public void ConnectBlue() {
        Debug.Log("Call Method Connect");
        Connect();
    }
    #endregion

    #region jar接口方法
    static void Connect() {
        // Invokes the static Java method Connect; using releases the class reference afterwards.
        using (AndroidJavaClass bth = new AndroidJavaClass("com.stone.BlueToohHelper"))
        {
            bth.CallStatic("Connect");
        }
    }
    #endregion
}
