// Stand-in for the Unity player loop (lifecycle calls, coroutines, frames) with Time, Input and the
// yield instructions. Host is what the Player (stubs/Player) drives: it resets the scene, presses a
// key and runs a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static KeyCode down;
        // The Player is a TV box with a remote, not a touch screen.
        public static bool touchSupported => false;
        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == down;
    }

    public static class Host
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Destroys the scene and its assets and sets the clock back, for a new start.
        /// </summary>
        public static void Reset()
        {
            foreach (var r in roots.ToArray()) Object.Destroy(r.gameObject);
            coroutines.Clear();
            Resources.assets.Clear();
            LeanTween.tweens.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.quit = false;
        }

        /// <summary>
        /// One frame: Start for scripts new to it, Update, then the coroutines that are due, then
        /// the tweens. key is down for this frame only.
        /// </summary>
        public static void Frame(float deltaTime, KeyCode key = KeyCode.None)
        {
            Input.down = key;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            var all = new List<MonoBehaviour>();
            foreach (var r in roots.ToArray())
                if (r.gameObject.activeSelf) Walk(r, all);
            foreach (var m in all)
                if (!m.started && m.enabled && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            foreach (var m in all)
                if (m.started && m.enabled && m.gameObject.activeInHierarchy) Call(m, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && Due(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
            LeanTween.Step(deltaTime);
            Input.down = KeyCode.None;
        }

        static bool Due(Coroutine c)
        {
            if (c.frame >= Time.frameCount) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.until;
            if (c.wait is Coroutine other) return other.done;
            // null, WaitForEndOfFrame and a finished WWW wait one frame.
            return true;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.done = true;
        }

        static void Walk(Transform t, List<MonoBehaviour> into)
        {
            into.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (var c in t.children.ToArray())
                if (c.gameObject.activeSelf) Walk(c, into);
        }

        /// <summary>
        /// After g's activity may have changed: Awake the first time and OnEnable on activation;
        /// OnDisable and the end of its coroutines on deactivation.
        /// </summary>
        internal static void Changed(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (was == now) return;
            var list = new List<MonoBehaviour>();
            Walk(g.transform, list);
            foreach (var m in list)
            {
                if (now)
                    Enable(m);
                else
                {
                    StopCoroutines(m);
                    if (m.enabled) Call(m, "OnDisable");
                }
            }
        }

        internal static void Enable(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Call(m, "Awake");
            }
            if (m.enabled) Call(m, "OnEnable");
        }

        /// <summary>
        /// Calls a message by name, private or not; the most derived class's method wins. An
        /// exception is logged, as Unity does.
        /// </summary>
        static void Call(MonoBehaviour m, string name)
        {
            if (!methods.TryGetValue((m.GetType(), name), out var method))
            {
                for (var t = m.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(m.GetType(), name)] = method;
            }
            try
            {
                method?.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
