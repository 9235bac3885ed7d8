/*
 * Shared flow for the game controllers. LoadLevel shows the loading UI, instantiates the Level
 * prefab for the given number, and hands its GameLevel components to the subclass's StartLevel.
 * HandleButton checks the answer and plays either the subclass success animation or the level's
 * fail animation. Block input reaches the level through UpdateRst, which runs on HandleCtrl(true)
 * and whenever isPause is cleared.
 */
using UnityEngine;

using System.Collections;

/// <summary>
/// 游戏动画控制。
/// </summary>
public class GameSAnimCtrlBase : MonoBehaviour
{
    private bool _isPause;
    public bool isPause
    {
        get
        {
            return _isPause;
        }
        set
        {
            _isPause = value;
            // Input that arrives during an animation is applied as soon as the pause ends.
            if (!value)
            {
                UpdateRst();
            }
        }
    }

    protected GameLevel[] levels;
    protected GameLevel level;

    [HideInInspector]
    public int lv;

    protected virtual void PlayOnce(Animation anim)
    {
        // Stopping first restarts the clip from its beginning even if it is already playing.
        anim.Stop();
        anim.Play(PlayMode.StopAll);
    }
    protected virtual void PlayOnce(string cn, Animation anim)
    {
        anim.Stop();
        anim.Play(cn, PlayMode.StopAll);
    }

    public virtual void LoadLevel(int lv)
    {
        this.lv = lv;
        StartCoroutine(YieldLoadLevel(lv));
    }

    IEnumerator YieldLoadLevel(int lv)
    {
        if (level != null)
        {
            // Every GameLevel sits on that one prefab instance, so this removes all levels of the
            // previous load.
            Destroy(level.gameObject);
            level = null;
        }
        UIBase.GetUI<UILoading>().Open();
        yield return new WaitForSeconds(1.5f);
        GameObject obj = Resources.Load<GameObject>("Level" + lv);
        obj = Instantiate<GameObject>(obj);
        // A prefab may carry more than one GameLevel; the first is played first.
        levels = obj.GetComponents<GameLevel>();
        this.level = levels[0];

        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].toy.gameObject.SetActive(false);
        }

        StartLevel();
    }

    public virtual void StartLevel()
    {

    }

    public void HandleButton()
    {
        // Ignored while loading or while an animation holds isPause.
        if (level != null && !isPause)
        {
            if (level.CheckRst())
            {
                StartCoroutine(YieldPlaySucAnim());
            }
            else
            {
                level.PlayFailAnim();
            }
        }
    }

    public void HandleCtrl(bool update)
    {
        AudioManager.instance.PlayEffect("btn");
        if (update)
            UpdateRst();
    }

    void UpdateRst()
    {
        // No level while one loads; its start reads the blocks again.
        if (level != null)
            level.RotateToy();
    }

    protected virtual IEnumerator YieldPlaySucAnim()
    {
        yield return null;
    }
}
