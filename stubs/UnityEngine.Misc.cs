// Stand-in for the rest of the Unity engine that the scripts call (UnityEngine): cameras, materials, renderers, particles, textures, PlayerPrefs (kept in the file the host names), Application, Screen, Debug, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor = Color.black;
        public float fieldOfView = 60f;

        /// <summary>A plain perspective projection onto the Screen's pixels.</summary>
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float depth = Math.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
            return new Vector3(Screen.width / 2f + local.x / depth * scale, Screen.height / 2f + local.y / depth * scale, local.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera (a Screen Space Overlay canvas) world and screen positions are the same.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world)
        {
            return cam == null ? (Vector2)world : (Vector2)cam.WorldToScreenPoint(world);
        }
    }

    public class Canvas : Behaviour { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { name = "Material"; }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out var c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        bool own;
        Material[] shared = { new Material() };

        public bool enabled { get; set; } = true;

        /// <summary>The first read gives this renderer its own copies, so the shared ones stay unchanged.</summary>
        public Material[] materials
        {
            get
            {
                if (!own)
                {
                    shared = Array.ConvertAll(shared, m => new Material(m));
                    own = true;
                }
                return shared;
            }
        }

        public Material material { get { return materials[0]; } }

        internal override void OnCopied() { own = false; }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;
        public float time = 1f;
    }

    public class ParticleSystem : Component
    {
        internal float rate;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get { return new MinMaxCurve(system.rate); } set { system.rate = value.constant; } }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T { name = typeof(T).Name }; }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxPlayer }

    /// <summary>As on a phone: not the editor, Android.</summary>
    public static class Application
    {
        /// <summary>
        /// Both values are fixed here, where Unity reports whether it runs in the editor and the
        /// platform actually running.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate = -1;

        /// <summary>
        /// Only prints the URL, where Unity opens it in the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in settable fields, where Unity reads the device's screen; safeArea likewise
        /// always spans the whole screen, with no insets for notches or cut-outs.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }

    /// <summary>Logs go to standard error, so the host's screen text stays apart.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
    }

    /// <summary>Kept in memory, and in the file FilePath where the host names one: Save writes it, the first read after a start loads it.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps prefs in the platform's own store and also writes them when the application
        /// quits; here only Save writes them, and only when FilePath is set.
        /// </summary>
        public static string FilePath;

        static Dictionary<string, object> loaded;

        static Dictionary<string, object> values
        {
            get
            {
                if (loaded != null) return loaded;
                loaded = new Dictionary<string, object>();
                if (FilePath == null || !File.Exists(FilePath)) return loaded;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split(new[] { '\t' }, 3);
                    if (parts.Length < 3) continue;
                    if (parts[0] == "int") loaded[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                    else if (parts[0] == "float") loaded[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    else if (parts[0] == "string") loaded[parts[1]] = parts[2];
                }
                return loaded;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { loaded = new Dictionary<string, object>(); }

        /// <summary>Writes every key as a line: its type (int, float or string), the key and the value, split by tabs.</summary>
        public static void Save()
        {
            if (FilePath == null) return;
            var lines = new List<string>();
            foreach (var pair in values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Playables
{
    /// <summary>Only the namespace is used (a using in SkinManager and Squasher).</summary>
    internal static class PlayablesNamespace { }
}
