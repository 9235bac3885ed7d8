/*
 * Fades a UI subtree by setting its CanvasGroup alpha from the tween's progress value, blending
 * between from and to; the child Graphic list is looked up lazily and cleared on each Play.
 */
using UnityEngine;
using SLua;
using UnityEngine.UI;

[CustomLuaClass]
[RequireComponent (typeof (CanvasGroup))]
public class AlphaAnimation : TTweenAnimation
{
	public float from = 1;
	public float to = 0;
	Graphic[] mSprite;	//Sprite渲染器/Image组件
	CanvasGroup canvasGroup;

	/// <summary>图片列表</summary>
	public Graphic[] sprite {
		get {
			if (mSprite == null)
			{
				mSprite =GetComponentsInChildren<Graphic>(true);
			}
			return mSprite;
		}
	}
	
	/// <summary> 修改动画时间 </summary>
	public override  void Play (float frame)
	{
		mSprite = null;
		base.Play(frame);
	}
	
	void Awake ()
	{
		canvasGroup = GetComponent<CanvasGroup>();
	}

	protected override void TweenPlayIntervarl (float value)
	{
		if(canvasGroup != null)
		{
			// Linear blend: with from 1 and to 0, a value of 0.25 gives alpha 0.75.
			canvasGroup.alpha = from * (1 - value)  + to  * value;
		}
	}
}
