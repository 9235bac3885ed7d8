// Stand-in for the LeanTween plug-in: move (a RectTransform's anchoredPosition), moveLocal and scale
// over the given time, straight from the start value to the end one; the host steps it each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal Transform target;
    internal Action<Vector3> set;
    internal Vector3 from, to;
    internal float time, passed;

    public LTDescr setEaseOutElastic() => this;
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr move(RectTransform rt, Vector3 to, float time) => Add(rt, rt.anchoredPosition, v => rt.anchoredPosition = v, to, time);
    public static LTDescr moveLocal(GameObject g, Vector3 to, float time) => Add(g.transform, g.transform.localPosition, v => g.transform.localPosition = v, to, time);
    public static LTDescr scale(GameObject g, Vector3 to, float time) => Add(g.transform, g.transform.localScale, v => g.transform.localScale = v, to, time);

    static LTDescr Add(Transform target, Vector3 from, Action<Vector3> set, Vector3 to, float time)
    {
        var d = new LTDescr { target = target, from = from, set = set, to = to, time = time };
        tweens.Add(d);
        return d;
    }

    internal static void Step(float deltaTime)
    {
        foreach (var d in tweens.ToArray())
        {
            d.passed += deltaTime;
            if (d.target) d.set(Vector3.Lerp(d.from, d.to, d.time > 0 ? d.passed / d.time : 1));
            if (!d.target || d.passed >= d.time) tweens.Remove(d);
        }
    }
}
