// Stand-in for Unity's platform services: Debug (to standard error), Input (fed by the host), Screen, Application, PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Input
    {
        static bool held, wasHeld, down, up;
        static Vector3 mouse;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Host: the pointer (mouse button 0 / a touch) is held or not, at a screen point. Edges show on the next frame.</summary>
        public static void HostSetMouse(bool isHeld, Vector3 screenPos) { held = isHeld; mouse = screenPos; }
        /// <summary>Host: holds an input axis at a value (0 releases it).</summary>
        public static void HostSetAxis(string name, float v) => axes[name] = v;

        internal static void NextFrame()
        {
            down = held && !wasHeld;
            up = !held && wasHeld;
            wasHeld = held;
        }

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 exists here, so buttons 1 and 2 (right and middle in Unity) always read
        /// false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// An axis the host never set reads 0 here, whereas Unity throws for an axis missing from
        /// its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen here is a fixed 750 x 1334 and the safe area covers all of it, whereas Unity
        /// reports the device's own values.
        /// </summary>
        public static int width => 750;
        public static int height => 1334;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public static class Application
    {
        public static string persistentDataPath => Host.PersistentDataPath ?? "save";
        public static int targetFrameRate { get; set; } = -1;
    }

    /// <summary>Kept in playerprefs.txt under the save folder, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints != null) return ints;
                ints = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.LastIndexOf('\t');
                        if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) ints[line.Substring(0, tab)] = v;
                    }
                return ints;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Ints[key] = value; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var kv in Ints) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
