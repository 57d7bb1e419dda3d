// Stand-in for the Unity player's services: Application, Screen, Input, PlayerPrefs, Resources and
// Debug. The host sets what the page, the screen and the player's hands would give, and reads what
// the game asked to open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer,
        WindowsEditor, IPhonePlayer, Android, LinuxPlayer, FlashPlayer
    }

    public static class Application
    {
        public static string absoluteURL = string.Empty;
        public static string srcValue = string.Empty;
        public static bool isWebPlayer;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string loadedLevelName = string.Empty;

        /// <summary>Scene names by index, in the order they were first loaded.</summary>
        public static readonly List<string> levels = new List<string>();

        /// <summary>What OpenURL and ExternalEval were asked, for the host to read.</summary>
        public static readonly List<string> opened = new List<string>();
        public static readonly List<string> evaluated = new List<string>();

        public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.RequestLoad(name); }

        public static void LoadLevel(int index) { Host.RequestLoad(levels[index]); }

        public static void OpenURL(string url) { opened.Add(url); }

        public static void ExternalEval(string script) { evaluated.Add(script); }

        internal static void Reset()
        {
            absoluteURL = srcValue = loadedLevelName = string.Empty;
            isWebPlayer = false;
            platform = RuntimePlatform.LinuxPlayer;
            levels.Clear();
            opened.Clear();
            evaluated.Clear();
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
        public static bool fullScreen;
        public static Resolution[] resolutions = new Resolution[0];

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            width = 960;
            height = 640;
            fullScreen = false;
            resolutions = new Resolution[0];
        }
    }

    public enum KeyCode { None, A, D, P, Z, LeftArrow, RightArrow }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> next = new HashSet<KeyCode>();
        static bool button, previousButton, nextButton;
        static Vector3 nextMouse;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host side: holds or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) next.Add(key); else next.Remove(key);
        }

        /// <summary>Host side: the mouse position and left button from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            nextMouse = position;
            nextButton = down;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && previous.Contains(key); }
        public static bool GetMouseButton(int index) { return index == 0 && button; }
        public static bool GetMouseButtonDown(int index) { return index == 0 && button && !previousButton; }

        internal static void NextFrame()
        {
            previous = held;
            held = new HashSet<KeyCode>(next);
            previousButton = button;
            button = nextButton;
            mousePosition = nextMouse;
        }

        internal static void Reset()
        {
            held.Clear();
            previous.Clear();
            next.Clear();
            button = previousButton = nextButton = false;
            mousePosition = nextMouse = Vector3.zero;
        }
    }

    /// <summary>Int and string values, written by Save to a JSON file that the next run reads.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        /// <summary>The file the values are kept in; the host may point it elsewhere.</summary>
        public static string path = "PlayerPrefs.json";

        static Store Values
        {
            get
            {
                if (store == null)
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                return store;
            }
        }

        /// <summary>Host side: reads the values again from the file at path.</summary>
        public static void Reload() { store = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Values.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Values.strings.Remove(key);
            Values.ints[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values.ints.Remove(key);
            Values.strings[key] = value;
        }

        public static void DeleteAll() { store = new Store(); }

        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
    }

    public static class Resources
    {
        /// <summary>A TextAsset read from Assets/Resources/path.txt, or null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine("Assets", "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}
