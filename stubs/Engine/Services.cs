// Stand-in for the rest of UnityEngine that the scripts call: KeyCode, Debug, Application,
// PlayerPrefs (one plain file), Resources (filled by the host), WWW (a real HTTP POST, done when it
// is made), AndroidJavaClass (no Android here: it prints the call), and blank audio, animation and
// sprite parts that only remember what they were asked to play.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, KeypadEnter = 271, UpArrow = 273, DownArrow = 274,
        RightArrow = 275, LeftArrow = 276, JoystickButton0 = 330, JoystickButton1 = 331,
        Joystick1Button0 = 350, Joystick1Button1 = 351
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogException(Exception exception) => LogError(exception);
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool quit { get; internal set; }

        public static void Quit()
        {
            quit = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the keys, one "key=value" a line.</summary>
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "PlayerPrefs.txt");
        static string loaded;
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys
        {
            get
            {
                if (loaded != path)
                {
                    loaded = path;
                    keys = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return keys;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Keys[key] = value.ToString();
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, keys.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        /// <summary>What Load finds by path; the host registers the prefabs here.</summary>
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var o) ? o as T : null;
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    /// <summary>
    /// Posts the form when it is made and waits for the answer, so it is done when yielded.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = "";
        public string error { get; }

        public WWW(string url, WWWForm form)
        {
            try
            {
                var response = http.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
                text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) => Debug.Log("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public void Dispose() { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }
        /// <summary>The clips asked for by PlayOneShot, for the host to read.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class AnimationState
    {
        public float time;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        /// <summary>The clip last asked for, "" for the default one; null when stopped.</summary>
        public string playing;

        public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
        public bool Play(PlayMode mode = PlayMode.StopSameLayer) => Play("", mode);
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            playing = animation;
            return true;
        }
        public void Stop() => playing = null;
        public void Sample() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}
