/*
 * Moves a keyboard or remote focus through a list of UI buttons on TV builds and presses the
 * focused one on Enter or joystick buttons. SetBtns replaces the list and focuses the first
 * button. Update steps the index with the arrow keys, wrapping at both ends, and HandleCtrl swaps
 * sprites to mark the focused button. Escape goes to UIBase.current.HandleReturn on every platform
 * when a UI is current. The enterClick and arrowClick hooks let other code take over Enter or
 * react to arrows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using UnityEngine.Events;


public class ButtonControllers : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other code reaches the last instance to wake.
    /// </summary>
    public static ButtonControllers instance;
    /// <summary>
    /// Asked first on Enter; returning true consumes the press, and the focused button's onClick is
    /// skipped.
    /// </summary>
    public Func<bool> enterClick;

    public Action<KeyCode> arrowClick;

    private int index;


    private List<Button> btns = new List<Button>();
    private Button current;
    private Sprite currentCacheSprite;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Resets focus to index 0; on non-TV builds the list is left untouched.
    /// </summary>
    public void SetBtns(params Button[] btns)
    {
        if (!TVUtils.isTV())
            return;
        this.btns.Clear();
        this.btns.AddRange(btns);
        index = 0;
        HandleCtrl();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) &&UIBase.current!=null){
            UIBase.current.HandleReturn();
        }
        if (!TVUtils.isTV())
            return;
         if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.DownArrow))
                index += 1;
            else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow))
                index -= 1;

            // Each press moves by one, so a single wrap is enough: with 3 buttons, -1 becomes 2
            // and 3 becomes 0. With no buttons the index stays out of range, and the guards below
            // skip it.
            if (index < 0)
                index += btns.Count;
            else if (index >= btns.Count)
                index -= btns.Count;

            HandleCtrl();

            EventSystem.current.SetSelectedGameObject(null);

            if (arrowClick != null)
            {

                // Reports the first key pressed this frame, checked in the order right, down,
                // left, up.
                KeyCode code = KeyCode.None;
                if (Input.GetKeyDown(KeyCode.RightArrow))
                    code = KeyCode.RightArrow;
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                    code = KeyCode.DownArrow;
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                    code = KeyCode.LeftArrow;
                else if (Input.GetKeyDown(KeyCode.UpArrow))
                    code = KeyCode.UpArrow;



                arrowClick(code);
            }
        }



        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown(KeyCode.Joystick1Button1) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            if (enterClick != null)
            {
                if (enterClick())
                {
                    return;
                }
            }

            if (index >= btns.Count || index < 0)
                return;

            btns[index].onClick.Invoke();
        }
    }

    void HandleCtrl()
    {
        if (!TVUtils.isTV())
            return;

        // Restores the previously focused button before focusing a new one, even if it came from
        // an earlier list.
        if (current != null)
        {
            current.image.sprite = currentCacheSprite;
            var target = current.spriteState;
            target.highlightedSprite = current.image.sprite;
            current.spriteState = target;
        }
        
        if (index >= btns.Count || index < 0)
            return;

        current = btns[index];
        currentCacheSprite = current.image.sprite;


        // The disabled sprite serves as the focus look; copying it into highlightedSprite keeps
        // hover from replacing it.
        current.image.sprite = current.spriteState.disabledSprite;
        var selected = current.spriteState;
        selected.highlightedSprite = current.image.sprite;
        current.spriteState = selected;
    }

}
