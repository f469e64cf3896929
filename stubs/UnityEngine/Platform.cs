// Stand-in for Unity's platform layer: Time, Debug, Application, PlayerPrefs (kept in a file),
// SystemInfo, Screen, Input (fed by the example and the tests), Cursor and the inspector
// attributes. The data folders sit under the folder named by UNITY_DATA_ROOT, or ./userdata.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true while running inside the
        /// Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        static string Folder(string sub)
        {
            string root = Environment.GetEnvironmentVariable("UNITY_DATA_ROOT");
            string path = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(root) ? "userdata" : root, sub));
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string dataPath { get { return Folder("Data"); } }

        /// <summary>
        /// Only prints the URL after "OpenURL: ", where the tests read it back; Unity hands the URL
        /// to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static AsyncOperation LoadLevelAsync(string sceneName) { return Engine.QueueLoad(sceneName); }
    }

    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            return prefs;
        }

        static void Write(Dictionary<string, string> prefs)
        {
            System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            Write(prefs);
        }

        /// <summary>
        /// Empty here because SetInt already rewrites the file on every call; in Unity, Save is
        /// what writes changed prefs to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { System.IO.File.Delete(File); }
    }

    public static class SystemInfo
    {
        /// <summary>Digits derived from the machine's name, the same on every run.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                ulong h = 14695981039346656037;
                foreach (char c in Environment.MachineName) h = (h ^ c) * 1099511628211;
                return (h % 9000000000000000UL + 1000000000000000UL).ToString();
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public enum KeyCode
    {
        None, Space, Escape, Return, Tab, LeftShift, RightShift, LeftControl, RightAlt, Keypad0, KeypadEnter,
        UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>Keys and the pointer as the host sets them; down and up hold for the frame they change in.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        static Vector2 mouseDelta;

        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void MoveMouse(float dx, float dy) { mouseDelta = new Vector2(dx, dy); }

        internal static void EndFrame()
        {
            previous.Clear();
            previous.UnionWith(held);
            mouseDelta = Vector2.zero;
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && previous.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxisRaw(string axis)
        {
            switch (axis)
            {
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
            }
            return 0;
        }

        /// <summary>
        /// Returns the raw value, so keys give -1, 0 or 1 at once; Unity smooths GetAxis for keys
        /// over several frames.
        /// </summary>
        public static float GetAxis(string axis) { return GetAxisRaw(axis); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
