/*
 * Holds one puzzle: a toy that is scrambled to a start rotation, turned by block codes read from
 * BlueToothManager, and judged solved when its axes match those captured in Awake. RandomToy or
 * RandomToy1 records startQuaternion. RotateToy() replays every code from that pose and animates
 * from the pose on screen to the result. Single turns go through RotateToy(axis, angle, anim),
 * which shares rotateCor and wantTo with the 0.3 second YieldRotateToy coroutine.
 */
using UnityEngine;
using System.Collections;

public class GameLevel : MonoBehaviour
{

    /// <summary>
    /// CheckRst also accepts a pose that matches the start after a 180 degree self turn about any
    /// listed axis.
    /// </summary>
    public Axis[] sameOperations;

    public GameObject toy;

    public enum Axis
    {
        X, Y, Z
    }

    Vector3 startPosition;
    Vector3 forward;
    Vector3 right;
    Vector3 up;

    /// <summary>
    /// Target of the latest turn, so an interrupted animation can be snapped to where it was
    /// heading.
    /// </summary>
    Quaternion wantTo;

   
    void Awake()
    {
        // Captures the solved pose before any scramble runs; PlaySucAnim moves the toy relative to
        // this local position.
        startPosition = toy.transform.localPosition;


        forward = toy.transform.forward;
        right = toy.transform.right;
        up = toy.transform.up;
    }
    public void PlayStartAnim()
    {
        AudioManager.instance.PlayEffect("appear");
        toy.transform.localScale = Vector3.one * 0.1f;
        LeanTween.scale(toy, Vector3.one, 1).setEaseOutElastic();
    }
    public void PlaySucAnim(float overLay)
    {
        GameObject obj = Resources.Load<GameObject>("right");
        obj = Instantiate<GameObject>(obj);
        obj.transform.position = toy.transform.position;

        // Direction from the toy back to its start, or zero when it already sits there. Example:
        // toy at local (0,0,-2), start at origin, overLay 3 gives target (0,0,3).
        Vector3 force = startPosition - toy.transform.localPosition;
        force.Normalize();
        Vector3 targetPosition = startPosition + force * overLay;


        AudioManager.instance.PlayEffect("right");
        LeanTween.moveLocal(toy, targetPosition, 0.5f);
    }
    public void PlayFailAnim()
    {
        AudioManager.instance.PlayEffect("wrong");
        GameObject obj = Resources.Load<GameObject>("wrong");
        obj = Instantiate<GameObject>(obj);
        obj.transform.position = toy.transform.position;
    }

    /// <summary>
    /// 检查是否成功
    /// </summary>
    /// <returns></returns>
    public bool CheckRst()
    {
        if (equalStart())
        {
            return true;
        }
        for (int i = 0; i < sameOperations.Length; i++)
        {
            // Each probe is undone before the next, so the toy keeps its pose whether or not a
            // match is found.
            Quaternion oldQ = toy.transform.rotation;

            switch (sameOperations[i])
            {
                case Axis.X:
                    toy.transform.Rotate(Vector3.right, 180, Space.Self);
                    break;
                case Axis.Y:
                    toy.transform.Rotate(Vector3.up, 180, Space.Self);
                    break;
                case Axis.Z:
                    toy.transform.Rotate(Vector3.forward, 180, Space.Self);
                    break;
            }

            bool eq = equalStart();

            toy.transform.rotation = oldQ;

            if (eq)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Vector equality within the tiny tolerance of Unity's Vector3 ==, so rounding from rotations
    /// is absorbed.
    /// </summary>
    bool equalStart()
    {
        return toy.transform.forward == forward && toy.transform.right == right && toy.transform.up == up;
    }


    /// <summary>
    /// 获取蓝牙输入，控制。
    /// </summary>
    public void RotateToy()
    {
        var codes = BlueToothManager.instance.rst;
        var oldQ = toy.transform.rotation;
        // Codes describe the whole sequence from the scrambled start, so they are replayed
        // instantly from startQuaternion rather than added to the current pose.
        toy.transform.rotation = startQuaternion;

        if (rotateCor!=null){
            StopCoroutine(rotateCor);
            rotateCor = null;
        }

        // Codes 13 to 18 each add a 90 or 180 degree world turn about forward, right or down;
        // other values are ignored.
        for (int i = 0; i < codes.Length; i++)
        {
            switch (codes[i])
            {
                case 13:RotateToy(Vector3.forward, 90, false); break;
                case 14:RotateToy(Vector3.right, 90, false); break;
                case 15:RotateToy(Vector3.down, 90, false); break;
                case 16:RotateToy(Vector3.forward, 180, false); break;
                case 17:RotateToy(Vector3.right, 180, false); break;
                case 18:RotateToy(Vector3.down, 180, false); break;
            }
        }
        var newQ = toy.transform.rotation;
        // Animates only the net change; if the codes give the same pose, nothing plays.
        if (oldQ != newQ)
        {
            rotateCor = StartCoroutine(YieldRotateToy(oldQ, newQ));
        }
       
    }

    /// <summary>
    /// 旋转玩具。
    /// </summary>
    /// <param name="axis"></param>
    /// <param name="angle"></param>
    public void RotateToy(Vector3 axis, float angle, bool anim = true)
    {
        if (toy == null)
            return;
        var oldQ = toy.transform.rotation;

        // Snaps an interrupted animation to its target so the new turn adds to the finished pose.
        // oldQ keeps the mid-frame pose that the new animation starts from.
        if (rotateCor!=null){
            StopCoroutine(rotateCor);
            rotateCor = null;
            toy.transform.rotation = wantTo;
        }

        toy.transform.Rotate(axis, angle, Space.World);
        var newQ = toy.transform.rotation;
        this.wantTo = newQ;
        if (anim)
            rotateCor = StartCoroutine(YieldRotateToy(oldQ, newQ));
    }

    Coroutine rotateCor;
    IEnumerator YieldRotateToy(Quaternion q1, Quaternion q2)
    {
        float st = Time.time;
        float at = 0.3f;
        AudioManager.instance.PlayEffect("rotate");
        while (true)
        {
            float dt = Time.time - st;
            // Normalised time is clamped to 1, so the last frame lands exactly on q2 and ends the
            // loop. After 0.15 s, dt is 0.5.
            dt /= at;
            if (dt > 1)
            {
                dt = 1;
            }
            toy.transform.rotation = Quaternion.Lerp(q1, q2, dt);
            if (dt == 1)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    Quaternion startQuaternion;

    public void RandomToy1()
    {
        toy.transform.rotation = Quaternion.identity;
        // Fixed scramble: -90 about world X, then -90 about world Z.
        RotateToy(Vector3.right, -90, false);
        RotateToy(Vector3.forward, -90, false);

        
        startQuaternion = toy.transform.rotation;
    }

    public void RandomToy()
    {
        toy.transform.rotation = Quaternion.identity;

        // Six independent coin flips give 0, -90, -180 or -270 degrees about each of three world
        // axes.
        if (GetChance(0.5f))
        {
            RotateToy(Vector3.right, -90, false);
        }
        if (GetChance(0.5f))
        {
            RotateToy(Vector3.right, -180, false);
        }

        if (GetChance(0.5f))
        {
            RotateToy(Vector3.forward, -90, false);
        }
        if (GetChance(0.5f))
        {
            RotateToy(Vector3.forward, -180, false);
        }
        if (GetChance(0.5f))
        {
            RotateToy(Vector3.down, -90, false);
        }
        if (GetChance(0.5f))
        {
            RotateToy(Vector3.down, -180, false);
        }

        startQuaternion = toy.transform.rotation;
        // Retries until the scramble is not already solved, so a level does not start complete.
        if (CheckRst())
        {
            RandomToy();
        }


    }

    bool GetChance(float a)
    {
        return Random.Range(0f, 1f) <= a;
    }

}
