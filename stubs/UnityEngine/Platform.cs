// Stand-in for the Unity engine's platform services: PlayerPrefs (a file), Application, Debug, Screen, Input, WWW (a local folder), AsyncOperation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A key/value store saved as prefs.json in the folder given to Open; changes are written at the end of each frame.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string file;
        static bool dirty;

        public static void Open(string folder)
        {
            store = new Store();
            file = null;
            dirty = false;
            Application.UseFolder(folder);
            if (folder == null)
            {
                return;
            }
            Directory.CreateDirectory(folder);
            file = Path.Combine(folder, "prefs.json");
            if (File.Exists(file))
            {
                store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file));
            }
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(store));
            }
            dirty = false;
        }

        internal static void Flush()
        {
            if (dirty)
            {
                Save();
            }
        }

        static void Remove(string key)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
            dirty = true;
        }

        public static bool HasKey(string key)
        {
            return store.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key);
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return store.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; }
        public static string GetString(string key, string defaultValue) { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; }
    }

    public enum SystemLanguage
    {
        English,
        German,
        Russian
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string identifier { get; set; } = "";
        /// <summary>
        /// Null until PlayerPrefs.Open runs, then a folder under the one given or under the temp
        /// folder; Unity sets this path from the platform at startup.
        /// </summary>
        public static string persistentDataPath { get; private set; }
        public static string temporaryCachePath { get; private set; }

        internal static void UseFolder(string folder)
        {
            string root = folder ?? Path.Combine(Path.GetTempPath(), "engine-standin");
            persistentDataPath = Path.Combine(root, "persistent");
            temporaryCachePath = Path.Combine(root, "cache");
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
        }

        public static void OpenURL(string url)
        {
            // Only prints the URL, where Unity hands it to the system to open.
            Console.WriteLine("open-url: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// Always 1280 by 720 here, while Unity reports the display's current mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720 }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once and fullscreen is ignored; Unity applies a resolution
            // switch at the end of the frame and honours the fullscreen flag.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];

        public static Touch[] touches { get { return current; } }
        public static int touchCount { get { return current.Length; } }

        /// <summary>The host's touches for the next frame only.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            current = touches;
        }
    }

    /// <summary>
    /// Reads http(s)://HOST/PATH from Root/HOST/PATH at once; a missing file gives empty text and
    /// an error, as a failed download does.
    /// </summary>
    public class WWW : IDisposable
    {
        public static string Root = "www";

        public WWW(string url)
        {
            string path = url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3);
            string local = Path.Combine(Root, path);
            bool found = File.Exists(local);
            bytes = found ? File.ReadAllBytes(local) : new byte[0];
            error = found ? null : "404 Not Found";
        }

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Always true, as the file is read in the constructor; Unity's WWW downloads in the
        /// background and is done only when it finishes.
        /// </summary>
        public bool isDone { get { return true; } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            // The PNG header holds the size at bytes 16..23.
            if (bytes.Length >= 24)
            {
                // Only the size is set; Unity also loads the image's pixels into the texture.
                tex.width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                tex.height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
        }

        public void Dispose() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float started;

        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject()
        {
            throw new InvalidOperationException("Java classes are only available on Android.");
        }

        public T GetStatic<T>(string fieldName) { return default(T); }
        public T Call<T>(string methodName, params object[] args) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
