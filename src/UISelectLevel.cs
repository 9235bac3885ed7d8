/*
 * A level picker built as a seven-item carousel. The item at index 3 is the selected level, and
 * each other item shows the level offset by its distance from index 3. Arrow keys, horizontal
 * drags and the Bluetooth click move or confirm the selection. Each move rotates the item list,
 * tweens the items into the slot positions saved in Awake, and renames and redraws them. Up and
 * Down switch between the close-button row and the level row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISelectLevel : UIBase,
UnityEngine.EventSystems.IEventSystemHandler, 
UnityEngine.EventSystems.IBeginDragHandler, 
UnityEngine.EventSystems.IDragHandler, 
UnityEngine.EventSystems.IEndDragHandler
{
    public List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Slot positions, captured once from the items' starting anchored positions. After any
    /// rotation, pos[i] is where items[i] belongs.
    /// </summary>
    List<Vector3> pos = new List<Vector3>();

    [HideInInspector]
    public bool haveBeenJoin = false;
    public Button close;
    int selectLevel;

    int rowSelect = 1;

    float lastMoveTime = -1;

    bool isDrag = false;
    float dragDistance = 0;

    /// <summary>
    /// This Awake hides UIBase.Awake instead of overriding it and does not call it, so btns get no
    /// listeners here. The close button is wired directly.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < items.Count; i++)
        {
            pos.Add((items[i].transform as RectTransform).anchoredPosition);
            GameObject g = items[i];
            items[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                // The characters after the 8-character prefix "LvPrefab" give the level.
                // ShowSelect renames the items on every redraw, so the name matches the shown
                // level.
                int lv = int.Parse(g.name.Substring(8));
                HandlePlayClick(lv);
            });
        }
        this.close.onClick.AddListener(() =>
        {
            GetUI<UIMain>().Open();
        });
    }



    public override void HandleReturn ()
	{
		GetUI<UIMain>().Open();
	}

    protected override IEnumerator OnShow()
    {
        BlueToothManager.instance.mainClickEvent += HandleBlue;
        haveBeenJoin = true;
        // Each time the screen opens, the selection restarts from JModel.GetNearLv on the level
        // row.
        selectLevel = JModel.GetNearLv();
        rowSelect = 1;

        ButtonControllers.instance.SetBtns();
        ButtonControllers.instance.enterClick = HandlePlayClick;
        gameObject.SetActive(true);
        ShowSelect(selectLevel);
        ButtonControllers.instance.arrowClick =
            (KeyCode kc) =>
        {
            int pre = selectLevel;
            if (kc == KeyCode.RightArrow)
            {
                selectLevel++;
            }
            else if (kc == KeyCode.LeftArrow)
            {
                selectLevel--;
            }
            else if(kc == KeyCode.UpArrow)
            {
                rowSelect = 0;
            }
            else if(kc == KeyCode.DownArrow)
            {
                rowSelect = 1;
            }
            // The selection is clamped to 1..totalLevel. At either end the level stays unchanged,
            // and ShowSelect with an equal previous level only refreshes.
            selectLevel = Mathf.Clamp(selectLevel, 1, JModel.totalLevel);
            ShowSelect(pre);
        };
        yield return null;
    }

    protected override void OnHide()
    {
        BlueToothManager.instance.mainClickEvent -= HandleBlue;
        ButtonControllers.instance.arrowClick = null;
        ButtonControllers.instance.enterClick = null;
        base.OnHide();
    }

    void HandleBlue()
    {
        // Clicking the centre item passes the level in its name, so a Bluetooth click confirms the
        // selected level.
        items[3].GetComponent<Button>().onClick.Invoke();
    }

    bool HandlePlayClick()
    {
        return HandlePlayClick(-1);
    }

    bool HandlePlayClick(int clickedLv)
    {
        // Only the level row starts a level. A level above GetMaxLv is ignored but still returns
        // true, while the close-button row returns false.
        if (rowSelect == 1)
        {
            int lv = selectLevel;
            if (clickedLv > 0) lv = clickedLv;
            if (lv <= JModel.GetMaxLv())
            {
                GetUI<UIGame>().Open();
                GetUI<UIGame>().StartLevel(lv);
            }
            return true;
        }
        return false;
    }

    void ShowSelect(int prevSelect)
    {
        if(rowSelect == 0)
        {
            ButtonControllers.instance.SetBtns(close);
        }
        else
        {
            // A move within 0.31 s of the last one, just over the 0.3 s tween, is undone by
            // restoring prevSelect, so rotations do not overlap.
            if(lastMoveTime > 0 && Time.time - lastMoveTime < 0.31f)
            {
                selectLevel = prevSelect;
                return;
            }
            lastMoveTime = Time.time;
            ButtonControllers.instance.SetBtns();

            if(selectLevel > prevSelect)
            {
                // Moving right sends the leftmost item to the end, tweens the rest one slot left,
                // and snaps the new last item to slot 6 without animation.
                GameObject o = items[0];
                items.RemoveAt(0);
                items.Add(o);
                for(int i = 0; i < items.Count-1; i++)
                {
                    LeanTween.move((items[i].transform as RectTransform), pos[i], 0.3f);
                }
                (items[6].transform as RectTransform).anchoredPosition = pos[6];
            }
            else if(selectLevel < prevSelect)
            {
                // Moving left mirrors this: the last item jumps to slot 0, and the others tween
                // one slot right.
                GameObject o = items[items.Count - 1];
                items.RemoveAt(items.Count - 1);
                items.Insert(0, o);
                for (int i = 1; i < items.Count; i++)
                {
                    LeanTween.move((items[i].transform as RectTransform), pos[i], 0.3f);
                }
                (items[0].transform as RectTransform).anchoredPosition = pos[0];
            }

            // If the seven items are the only siblings, these calls give the order i0, i6, i1, i5,
            // i2, i4, i3. The centre then draws on top, and items further from it draw behind.
            for (int i = 0; i < 4; i++)
            {
                GameObject g = items[i];
                g.transform.SetSiblingIndex(i);
            }
            for (int i = 4; i < 7; i++)
            {
                GameObject g = items[i];
                g.transform.SetSiblingIndex(7 - i);
            }

            for(int i = 0; i < items.Count; i++)
            {
                // With selectLevel 1, items 0–2 get levels -2..0 and are hidden, and item 3 shows
                // level 1.
                int lv = (selectLevel-3) + i;
                GameObject g = items[i];
                g.name = "LvPrefab" + lv;
                if (lv < 1 || lv > JModel.totalLevel)
                {
                    g.SetActive(false);
                }
                else
                {
                    g.SetActive(true);
                    bool isUnLocked = JModel.isUnLock(lv);
                    g.transform.Find("Lock").gameObject.SetActive(!isUnLocked);
                    g.transform.Find("UnLock").gameObject.SetActive(isUnLocked);
					if (isUnLocked) {
						g.transform.Find ("UnLock/LevelLabel").GetComponent<Text> ().text = lv.ToString ();
						int star = JModel.GetStar (lv);
						for (int j = 0; j < 3; j++) {
							GameObject sg = g.transform.Find ("UnLock/Star" + j).gameObject;
							sg.gameObject.SetActive ((star >= j + 1));
						}

                        int typeIndex;
                        // The type icon follows the same 20 and 40 boundaries that UIGame uses to
                        // choose a mini-game.
                        if(lv <= 20)
                        {
                            typeIndex = 1;
                        }
                        else if(lv <= 40)
                        {
                            typeIndex = 2;
                        }
                        else
                        {
                            typeIndex = 3;
                        }
                        for(int j = 1; j <= 3; j++)
                        {
                            GameObject tg = g.transform.Find("UnLock/Type" + j).gameObject;
                            tg.gameObject.SetActive(j == typeIndex);
                        }
                    }
				}
            }
        }
    }

    public virtual void OnBeginDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
        isDrag = true;
        dragDistance = 0;
	}

    public virtual void OnDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
        float x = eventData.delta.x;
        if(isDrag)
        {
            RectTransform rt = items[3].transform as RectTransform;
            dragDistance += x * 0.5f;


            float f = Mathf.Abs(dragDistance);
            // After 100 px of scaled drag, which is 200 px of pointer movement, it steps one level
            // and ends the drag; further dragging needs a new gesture.
            if (f> 100)
            {
                int pre = selectLevel;
                // Dragging right (a positive delta) goes to the previous level, and dragging left
                // goes to the next.
                if(dragDistance > 0)
                {
                    selectLevel--;
                }
                else
                {
                    selectLevel++;
                }
                selectLevel = Mathf.Clamp(selectLevel, 1, JModel.totalLevel);
                ShowSelect(pre);
                rt.anchoredPosition = pos[3];
                isDrag = false ;
            }
        }
	}

    public virtual void OnEndDrag (UnityEngine.EventSystems.PointerEventData eventData)
	{
        // An unfinished drag tweens the centre item back. A completed step has already cleared
        // isDrag in OnDrag.
        if(isDrag)
        {
            LeanTween.move(items[3].transform as RectTransform, pos[3], 0.3f);
        }
        isDrag = false;
	}
}
