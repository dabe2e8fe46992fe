// A plain stand-in for the Unity engine, which is not rebuilt: input set by the host, time, cursor, log,
// the data folder, JSON through System.Text.Json, and the UI Text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        E,
        F,
        LeftShift
    }

    /// <summary>Axes hold until the host changes them; a press lasts for the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString());
        public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
        public static bool GetMouseButtonDown(int button) => pressed.Contains("Mouse" + button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>A key by its KeyCode name, a button such as "Jump", or a mouse button as "Mouse0".</summary>
        public static void Press(string name) => pressed.Add(name);

        internal static void EndFrame() => pressed.Clear();

        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static double unscaledTimeAsDouble { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);

        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Application
    {
        static string dataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

        /// <summary>The user's local application-data folder, made if missing, unless the host sets another.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }
    }

    /// <summary>Public fields to and from JSON, as Unity's JsonUtility writes them.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), fields);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, fields);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
