// Stand-in for the Unity engine: immediate-mode GUI. OnGUI runs once for each event of a frame: Layout, then a tap's
// MouseUp (Host.Tap) and Layout again, then Repaint. Buttons answer the tap through GUI.matrix; what a repaint draws is
// recorded in Host.Drawn, as nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public string name = "";
        public int fontSize;
        public bool wordWrap;
        public Font font;
        public GUIStyleState normal = new GUIStyleState();
        public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s;
            // Any name yields a style here, made blank on first request and kept for later calls,
            // unlike Unity, whose skin has no style for a name it lacks.
            if (!styles.TryGetValue(styleName, out s)) styles[styleName] = s = new GUIStyle { name = styleName };
            return s;
        }
    }

    public enum EventType { MouseUp, Repaint, Layout }
    public class Event
    {
        public static Event current = new Event();
        public EventType type;
    }

    public static class GUI
    {
        static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
        static GUISkin skinValue;
        public static GUISkin skin { get { return skinValue ?? defaultSkin; } set { skinValue = value; } }
        public static Matrix4x4 matrix = Matrix4x4.identity;

        internal static void BeginCall() { matrix = Matrix4x4.identity; skinValue = null; }

        static bool Hit(Rect r)
        {
            Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(Host.guiPoint.x, Host.guiPoint.y, 0));
            return r.Contains(new Vector2(p.x, p.y));
        }
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Draw("button " + style.name);
            return Event.current.type == EventType.MouseUp && Hit(position);
        }
        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Draw("button " + style.name);
            return Event.current.type == EventType.Repaint && Host.guiHeld && Hit(position);
        }
        public static void DrawTexture(Rect position, Texture image) { if (image) Draw("texture " + image.name); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("label " + text); }
        static void Draw(string what) { if (Event.current.type == EventType.Repaint) Host.Drawn.Add(what); }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
