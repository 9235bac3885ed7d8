/*
 * Base for every screen: inspector buttons report their GameObject name to OnClick, and static
 * fields track the open page and the front-most screen. Opening a Page closes the previous page,
 * while a Window layers over it, and Back hands focus and controller buttons back to the page
 * underneath.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class UIBase : MonoBehaviour {

    public UIType type;
    public Button[] btns;
    public string music;
    public static UIBase current;
    public static UIBase currentPage;

    protected virtual void Awake()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            // Capturing btn rather than i keeps each listener bound to its own button, since i is
            // shared by all iterations.
            Button btn = btns[i];
            btn.onClick.AddListener(() =>
            {
                OnClick(btn.gameObject.name);
            });
        }
    }

    public static T GetUI<T>() where T:UIBase
    {
        return (T)Begin.instance.map[typeof(T)];
    }
    

    public virtual void HandleReturn()
	{
        this.Back();
	}

    protected virtual void OnClick(string n) { }
    protected virtual void HandleBtns()
    {
        ButtonControllers.instance.SetBtns(btns);
    }

	public virtual void Open()
	{
        if (this.type == UIType.Window)
        {
            current = this;        
        }
        if(this.type == UIType.Page)
        {
            if(currentPage != null)
            {
                currentPage.Close();
            }
            currentPage = this;
            current = this;            
        }
        // The object must be active before StartCoroutine, because Unity refuses to start
        // coroutines on inactive objects.
        gameObject.SetActive(true);
        HandleBtns();
        StartCoroutine(OnShow());
        if(!string.IsNullOrEmpty(this.music))
        {
            AudioManager.instance.PlayMusic(this.music);
        }
	}

	public virtual void Back()
	{
		Close();
        if (this.type == UIType.Window && currentPage != null )
        {
            current = currentPage;
            currentPage.HandleBtns();
        }
	}

	public virtual void Close()
	{
        // Deactivating also stops the coroutines this screen started, such as OnShow.
        this.OnHide();
		this.gameObject.SetActive (false);
	}

    protected virtual IEnumerator OnShow() { yield return null; }

    protected virtual void OnHide() { }
}
