// Stand-in for Unity's static services: input, time, screen, physics settings, resources, player
// preferences (kept in memory), scene loading and the log.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, S, W }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key.ToString()); }

        public static bool GetKeyDown(string name) { return Engine.down.Contains(name); }

        public static bool GetButtonDown(string buttonName) { return Engine.down.Contains(buttonName); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.clickIn == 0; }

        public static float GetAxis(string axisName)
        {
            // An axis name never set gives 0 here, unlike Unity, which throws for an axis not set
            // up in its input manager.
            float value;
            return Engine.axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames() { return Engine.joysticks.ToArray(); }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / Engine.FramesPerSecond; } }
        public static float time { get { return (float)Engine.frame / Engine.FramesPerSecond; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720, unlike Unity, which reports the window's size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            return Engine.assets.TryGetValue(path, out asset) ? asset as T : null;
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float f ? f : 0f; }
    }

    public static class Application
    {
        // The scene is replaced at the start of the next frame.
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
