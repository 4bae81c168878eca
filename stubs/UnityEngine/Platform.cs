// Stand-in for the Unity engine, written for this project: time, input, stored preferences,
// application and screen settings, logging, resources and screenshots.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    // Each frame is exactly 1/60 s, of game time and of real time.
    public static class Time
    {
        const double Step = 1.0 / 60;
        static double _time, _realtime;
        public static float time => (float)_time;
        public static float realtimeSinceStartup => (float)_realtime;
        public static float deltaTime => (float)(Step * timeScale);
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance()
        {
            _time += Step * timeScale;
            _realtime += Step;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = _realtime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static bool _held, _down, _up;
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            if (held == _held) return;
            _held = held;
            _down = held;
            _up = !held;
        }

        public static void PressKey(KeyCode key) => _keys.Add(key);
        /// <summary>
        /// Only button 0 ever reports anything; buttons 1 and 2 are always false, unlike Unity,
        /// which tracks the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _held;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;
        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);

        internal static void EndFrame()
        {
            _down = _up = false;
            _keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            _held = false;
            mousePosition = Vector3.zero;
        }
    }

    // Kept in the text file that PLAYERPREFS names, one "key<TAB>value" a line, written on each change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> data;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) data[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return data;
            }
        }

        static void Set(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        public static void Save() => File.WriteAllLines(FilePath, Data.Select(p => p.Key + "\t" + p.Value));
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        /// <summary>
        /// Line breaks become spaces so the value fits on one line of the file; Unity stores the
        /// string unchanged.
        /// </summary>
        public static void SetString(string key, string value) => Set(key, value.Replace("\n", " "));
        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>
        /// Settable, and Android unless changed, unlike Unity, where it is read-only and reports
        /// the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only prints the URL, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, where Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, Object obj) => registry[path] = obj;
        /// <summary>
        /// Finds only objects stored through Register, which Unity lacks, where Unity loads assets
        /// from Resources folders. An unknown path gives null in both.
        /// </summary>
        public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    // Writes a blank (black, greyscale) PNG of the screen's size times superSize.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1)
        {
            int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
            var header = new byte[13];
            BigEndian(header, 0, w);
            BigEndian(header, 4, h);
            header[8] = 8;
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                var row = new byte[w + 1];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            using var file = File.Create(filename);
            file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(file, "IHDR", header);
            Chunk(file, "IDAT", pixels.ToArray());
            Chunk(file, "IEND", new byte[0]);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            for (int i = 0; i < 4; i++) b[at + i] = (byte)(v >> (24 - 8 * i));
        }

        static void Chunk(Stream s, string type, byte[] body)
        {
            var b = new byte[body.Length + 12];
            BigEndian(b, 0, body.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            body.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
    }
}
