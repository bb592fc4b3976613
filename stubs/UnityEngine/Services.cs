// Stand-in for the Unity engine, not the engine: input set by the host, time, screen, scenes,
// PlayerPrefs, placeholder resources, recorded sound, logging, JSON, renderers and UI texts.
// Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Exclaim, DoubleQuote, Hash, Dollar, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus,
        Comma, Minus, Period, Slash, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon, Semicolon, Less, Equals, Greater, Question, At, LeftBracket, Backslash, RightBracket, Caret, Underscore,
        BackQuote, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Menu
    }

    /// <summary>Keyboard and mouse state; the host sets it before each frame.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool[] mouseDown = new bool[3];
        public static Vector3 mousePosition;
        public static string inputString = "";

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

        /// <summary>Host: the key is held (down on the first frame) or released.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld && held.Add(key)) down.Add(key);
            if (!isHeld) held.Remove(key);
        }

        /// <summary>Host: a mouse button goes down this frame at a screen point.</summary>
        public static void Click(int button, Vector3 screenPoint)
        {
            mouseDown[button] = true;
            mousePosition = screenPoint;
        }

        internal static void EndFrame()
        {
            down.Clear();
            mouseDown = new bool[3];
            inputString = "";
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime { get { return Engine.step; } }
        public static float fixedDeltaTime { get { return Engine.step; } }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        internal static (int, int)? pending;
        // Takes effect at the end of the frame, as in Unity.
        public static void SetResolution(int w, int h, bool fullscreen) { pending = (w, h); }
        internal static void Apply()
        {
            if (pending.HasValue) { (width, height) = pending.Value; pending = null; }
        }
    }

    public static class Application
    {
        public static bool quitting;
        /// <summary>Sends OnApplicationQuit to every active behaviour; the host then ends.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.Behaviours()) Engine.Call(b, "OnApplicationQuit");
            quitting = true;
        }
    }

    /// <summary>Kept in the file PlayerPrefs.txt in the working directory.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        const string file = "PlayerPrefs.txt";

        static Dictionary<string, int> Values()
        {
            if (values == null)
                values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            return values;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class Sprite : Object
    {
        // Every placeholder is 32 pixels square at 100 pixels a unit.
        internal const float size = 0.32f;
    }
    public class Material : Object { }
    public class AudioClip : Object { }

    /// <summary>The game's art and sounds are not here: every load gives a blank placeholder named by its path.</summary>
    public static class Resources
    {
        internal static Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue((type, path), out Object o))
            {
                o = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Sprite) : type);
                o.name = path;
                cache[(type, path)] = o;
            }
            return o;
        }
    }

    /// <summary>No sound device: what plays is recorded in played.</summary>
    public class AudioSource : Behaviour
    {
        public static List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying;
        public void Play() { isPlaying = clip != null; if (clip != null) played.Add(clip.name); }
        public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) played.Add(oneShot.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class JsonUtility
    {
        /// <summary>The public fields, nested serializable objects included.</summary>
        public static string ToJson(object obj)
        {
            if (obj == null) return "null";
            if (obj is string s) return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            if (obj is bool b) return b ? "true" : "false";
            if (obj is IFormattable f && obj.GetType().IsPrimitive) return f.ToString(null, CultureInfo.InvariantCulture);
            StringBuilder sb = new StringBuilder("{");
            foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                sb.Append(sb.Length > 1 ? "," : "").Append('"').Append(field.Name).Append("\":").Append(ToJson(field.GetValue(obj)));
            return sb.Append('}').ToString();
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>A load takes effect at the end of the frame: every root not kept by DontDestroyOnLoad
    /// is destroyed, then the builder the host registered for that scene runs.</summary>
    public static class SceneManager
    {
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "";
        static string pending;

        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static void LoadScene(string sceneName) { pending = sceneName; }

        internal static void Reset() { builders.Clear(); active = ""; pending = null; }

        internal static void Apply()
        {
            if (pending == null) return;
            string next = pending;
            pending = null;
            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList())
                Engine.DestroyNow(root);
            active = next;
            builders[next]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

// The scripts name these namespaces in using lines only.
namespace UnityEngine.Events
{
    public class UnityEvent { }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { }
}
