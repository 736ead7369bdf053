// Stand-in for Unity's immediate-mode GUI and editor gizmos: what is drawn is recorded, one line an
// item, for the player to print; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> m_styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            if (!m_styles.TryGetValue(styleName, out style))
                m_styles[styleName] = style = new GUIStyle { name = styleName };
            return style;
        }
    }

    public static class GUI
    {
        static string s_nextControlName;
        internal static string focused;

        public static GUISkin skin;
        public static Matrix4x4 matrix;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Engine.Draw("label \"" + text + "\" (" + style.name + ")", position);
        }

        public static void Label(Rect position, Texture image) { DrawTexture(position, image); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Engine.Draw("texture " + (image ? image.name : "none"), position);
        }

        // True when this frame's click lies in the button.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.Draw("button \"" + text + "\"" + (s_nextControlName == null ? "" : " [" + s_nextControlName + "]"), position);
            s_nextControlName = null;
            return Input.GetMouseButtonDown(0) && position.Contains(Event.current.mousePosition);
        }

        public static void SetNextControlName(string name) { s_nextControlName = name; }

        public static void FocusControl(string name) { focused = name; }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Ignores pivotPoint and only adds the angle to GUI.matrix, unlike Unity, which multiplies
        /// GUI.matrix by a rotation about that pivot.
        /// </summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { GUI.matrix.angle += angle; }
    }

    public class Event
    {
        public Vector2 mousePosition;

        public static Event current = new Event();
    }

    public static class Gizmos
    {
        public static void DrawIcon(Vector3 center, string name) { Engine.gizmos.Add("icon " + name + " at " + center); }
    }
}
