/*
 * Simulates the Bluetooth device in the UI: block buttons, a main button, a connect toggle and a
 * power slider build the same JSON messages the manager parses and pass them straight to
 * HandleMsg, echoing each one to a text field.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XUPorterJSON;

public class BlueToothSimulator : MonoBehaviour {

    public GameObject sel;
    public GameObject nosel;
    public Button[] btns;
    public Button main;
    public Button swi;
    public GameObject all;
    public Text output;
    public Slider slider;

    void Start() { 
        gameObject.SetActive(false);
        for (int i = 0; i < btns.Length; i++) {
            // Copying i gives each lambda its own index instead of the loop variable's final
            // value.
            var id = i;
            btns[id].onClick.AddListener(() => {
               var b = btns[id];
                // Moves the block button between the selected and unselected containers, then
                // resends the full selected list.
                if(b.transform.parent == sel.transform)
                    b.transform.SetParent(nosel.transform);
                else
                    b.transform.SetParent(sel.transform);
                BtnUpdate();
            });
        }
        main.onClick.AddListener(() => {
            var obj = new Hashtable();
            obj.Add("type", "button");
            obj.Add("data", 1);
            // Sends a press (data 1) followed by a release (data 0); only the press fires
            // mainClickEvent.
            string str1 = obj.toJson();
            obj["data"] = 0;
            string str2 = obj.toJson();
            Debug(str1 + "\n" + str2);
            BlueToothManager.instance.HandleMsg(str1);
            BlueToothManager.instance.HandleMsg(str2);
        });
        swi.onClick.AddListener(() => {
            all.gameObject.SetActive(!all.gameObject.activeSelf);
            if(all.gameObject.activeSelf) {
                var obj = new Hashtable();
                obj.Add("type", "connect");
                obj.Add("data", "deviceidxxxx");
                string str = obj.toJson();
                Debug(str);
                BlueToothManager.instance.HandleMsg(str);
            }
            else {
                var obj = new Hashtable();
                obj.Add("type", "disconnect");
                obj.Add("data", "deviceidxxxx");
                string str = obj.toJson();
                Debug(str);
                BlueToothManager.instance.HandleMsg(str);
            }
        });
        slider.onValueChanged.AddListener((v) => {
            var obj = new Hashtable();
            obj.Add("type", "power");
            // A slider value of 0.2 becomes power 20, the threshold for the battery tips.
            obj.Add("data", Mathf.RoundToInt(v * 100));
            string str = obj.toJson();
            Debug(str);
            BlueToothManager.instance.HandleMsg(str);
        });
    }

    /// <summary>
    /// Hides UnityEngine.Debug inside this class, so Debug calls here write timestamped text to
    /// output.
    /// </summary>
    private void Debug(string s) {
        output.text = DateTime.Now.ToString() + ":" + s;
    }

    private void BtnUpdate() {
        int l = sel.transform.childCount;
        int[] data = new int[l];
        for (int i = 0; i < l; i++) {
            var child = sel.transform.GetChild(i);
            string name = child.gameObject.name;
            // Drops the first character, so child "B13" gives 13; the rest must be digits or
            // int.Parse throws.
            name = name.Substring(1, name.Length - 1);
            data[i] = int.Parse(name);
        }
        var obj = new Hashtable();
        obj.Add("type", "block");
        obj.Add("data", data);
        string str = obj.toJson();
        BlueToothManager.instance.HandleMsg(str);
        Debug(str);
    }

    /// <summary>
    /// Only displays a connect message without data; it is not passed to HandleMsg.
    /// </summary>
    public void Connect() {
        var obj = new Hashtable();
        obj.Add("type", "connect");
        string str = obj.toJson();
        Debug(str);
    }
}
