// Stand-in for the Unity engine's static services: Time, Random, Screen, Input, Event, Debug,
// Application, SceneManager, Resources, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The example's fixed step times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

        /// <summary>max is inclusive.</summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here, while Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { A, D, S, W, Z }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>What the example set for this frame; cleared after it.</summary>
    public static class Input
    {
        internal static bool mouseDown, mouseUp;
        internal static Vector3 mousePositionNow;
        internal static Touch[] touchesNow = new Touch[0];
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static float scroll;
        internal static Event guiEvent;

        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition { get { return mousePositionNow; } }
        public static Touch[] touches { get { return touchesNow.Take(touchCount).ToArray(); } }
        public static int touchCount { get { return multiTouchEnabled ? touchesNow.Length : Math.Min(1, touchesNow.Length); } }

        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only button 0 is ever pressed here, while Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        /// <summary>
        /// Any axis but the scroll wheel gives 0 here, while Unity reads the configured axes and
        /// throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }

        internal static void Clear()
        {
            mouseDown = mouseUp = false;
            touchesNow = new Touch[0];
            keys.Clear();
            scroll = 0;
            guiEvent = null;
        }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag }

    /// <summary>The GUI event; current only while OnGUI runs.</summary>
    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type;
        public Vector2 mousePosition;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>The output's Data/ folder, as in a player build.</summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "player-data");
        /// <summary>
        /// Always LinuxPlayer here, whatever the host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void Quit() { Engine.QuitRequested = true; }
        public static void LoadLevel(int index) { Engine.RequestScene(index); }
    }

    public static class Resources
    {
        /// <summary>A Sprite from dataPath/Resources/path.png, or else a registered prefab.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(Sprite))
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".png");
                if (!File.Exists(file))
                    return null;
                var texture = new Texture2D(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
            return Load(path);
        }

        public static Object Load(string path)
        {
            Engine.prefabs.TryGetValue(path, out GameObject prefab);
            return prefab;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.prefabs.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
        }
    }

    /// <summary>Kept in a file in persistentDataPath, so values outlast a run.</summary>
    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, int> Read()
        {
            return System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, int>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, int>();
        }

        public static int GetInt(string key)
        {
            Read().TryGetValue(key, out int value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Written to disk at once on each SetInt, while Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
        }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields by their exact names.</summary>
        public static T FromJson<T>(string json)
        {
            // System.Text.Json also fills public properties, which Unity's JsonUtility ignores.
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Switches at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
    }
}
