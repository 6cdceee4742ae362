// Stand-in for Unity's services and plain components (Debug, Time, Screen, Input, PlayerPrefs,
// Application, Resources and assets, Camera, renderers, colliders, audio, animation, IMGUI),
// written from the game's calls. Art and sound are blank; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
    }

    public static class Time
    {
        /// <summary>
        /// A writable field set once from PlayerLoop.FrameTime, unlike Unity, whose read-only
        /// deltaTime is measured anew each frame; time is likewise a plain field here.
        /// </summary>
        public static float deltaTime = PlayerLoop.FrameTime;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 2000 by 1200 size, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 2000; } }
        public static int height { get { return 1200; } }
        public static bool fullScreen;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
    }

    public static class Application
    {
        /// <summary>
        /// A save folder under the working directory, unlike Unity's read-only path that the
        /// platform chooses.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "save");
    }

    /// <summary>A key-value store kept in one file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) ? v : defaultValue; }

        /// <summary>
        /// Writes the file on every set, whereas Unity writes PlayerPrefs to disk only on Save or
        /// when the application quits.
        /// </summary>
        public static void SetString(string key, string value) { values[key] = value; Save(); }

        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);

        /// <summary>100 pixels per unit.</summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100, rect.height / 100, 0)); } }
    }

    public class AudioClip : Object { }

    /// <summary>
    /// TextAssets are the project's JSON files under src/Resources; every other asset is a blank
    /// placeholder, and LoadAll finds none.
    /// </summary>
    public static class Resources
    {
        internal static string ReadText(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>
        /// Any path gives a blank asset except a TextAsset with no JSON file, unlike Unity, which
        /// returns null whenever no asset is at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (typeof(T) == typeof(TextAsset))
            {
                var text = ReadText(path);
                asset = text == null ? null : new TextAsset { text = text };
            }
            else if (typeof(T) == typeof(GameObject))
                asset = new GameObject(name, false) { placeholder = true, prefabPath = path };
            else
                asset = (Object)Activator.CreateInstance(typeof(T));
            if (asset != null) asset.name = name;
            return (T)asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
    }

    /// <summary>An orthographic camera, 100 pixels per world unit, screen centre on its position.</summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return PlayerLoop.objects.Where(go => go.tag == "MainCamera" && go.activeInHierarchy)
                    .Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        /// <summary>
        /// The world z is p.z unchanged, while Unity takes p.z as a distance from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - Screen.width / 2f) / 100f + c.x, (p.y - Screen.height / 2f) / 100f + c.y, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * 100f + Screen.width / 2f, (p.y - c.y) * 100f + Screen.height / 2f, p.z - c.z);
        }
    }

    public class Renderer : Component
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite = new Sprite();
        public Color color = Color.white;
        public bool flipX;

        public override Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(sprite == null ? Vector3.zero : sprite.bounds.size, transform.lossyScale)); }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    /// <summary>Plays nothing, but keeps its clip, loop and volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public void Play() { }

        public void Stop() { }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime;

        public bool IsName(string name) { return this.name == name; }
    }

    /// <summary>
    /// Keeps its parameters and the state last played on each layer; blank clips count as one
    /// second long.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, (string, float)> states = new Dictionary<int, (string, float)>();

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void SetInteger(string name, int value) { parameters[name] = value; }

        public void Play(string stateName) { states[0] = (stateName, Time.time); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!states.TryGetValue(layerIndex, out var s)) return new AnimatorStateInfo();
            return new AnimatorStateInfo { name = s.Item1, normalizedTime = Time.time - s.Item2 };
        }
    }

    public class Animation : Behaviour
    {
        public string playing;

        /// <summary>
        /// Always true, unlike Unity, which returns false when no clip has that name.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }

        public void Stop() { playing = null; }
    }

    public class GUILayoutOption { }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// Draws nothing but keeps the last OnGUI's buttons and labels for the host's show; a button
    /// answers true in the OnGUI that follows a host click on its label.
    /// </summary>
    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            PlayerLoop.guiLines.Add("[" + text + "]");
            if (PlayerLoop.guiClick != text) return false;
            PlayerLoop.guiClickHit = true;
            return true;
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { PlayerLoop.guiLines.Add(text); }

        public static void Space(float pixels) { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

        public static void EndScrollView() { }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
