// Stands in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIUtility, GUIStyle,
// GUILayoutOption, ScaleMode), Gizmos and Font (Unity engine IMGUI and text modules). Nothing is
// drawn; the engine loop calls OnGUI once a frame. A button answers true in the frame a touch is
// released when the touch was pressed and released inside its rectangle (GUI.matrix, groups and
// areas applied). GUILayout stacks its controls from the top of their area, each as wide as the area
// unless a Width is given and as high as its Height or MinHeight (else one line); horizontal groups
// and flexible space are not laid out. Fields and sliders return the value they were given.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class Font : Object
    {
        internal Font() { }
    }

    public class GUIStyle
    {
        public static GUIStyle none => new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool width;
        internal readonly float value;
        internal GUILayoutOption(bool width, float value) { this.width = width; this.value = value; }
    }

    public class GUI
    {
        const float LineHeight = 21f;

        // The open groups and areas: their rectangles in GUI space, and how far each area's layout has come.
        static readonly List<(Rect rect, float next)> s_Areas = new List<(Rect, float)>();
        static Vector2 s_PressPoint;

        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        // Called by the engine loop before each OnGUI.
        internal static void BeginOnGUI()
        {
            s_Areas.Clear();
            matrix = Matrix4x4.identity;
            if (Input.GetMouseButtonDown(0)) s_PressPoint = Input.mousePosition;
        }

        // GUI space has y down from the top of the screen, before GUI.matrix.
        static bool Inside(Rect position, Vector2 screenPoint)
        {
            Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(screenPoint.x, Screen.height - screenPoint.y, 0f));
            Vector2 origin = s_Areas.Count > 0 ? s_Areas[s_Areas.Count - 1].rect.position : Vector2.zero;
            return position.Contains(new Vector2(p.x, p.y) - origin);
        }

        internal static bool Pressed(Rect position) =>
            Input.GetMouseButtonUp(0) && Inside(position, s_PressPoint) && Inside(position, Input.mousePosition);

        internal static void Open(Rect position)
        {
            Vector2 origin = s_Areas.Count > 0 ? s_Areas[s_Areas.Count - 1].rect.position : Vector2.zero;
            s_Areas.Add((new Rect(position.position + origin, position.size), 0f));
        }

        internal static void Close() { if (s_Areas.Count > 0) s_Areas.RemoveAt(s_Areas.Count - 1); }

        // The next rectangle of the open area's layout, relative to the area.
        internal static Rect Next(GUILayoutOption[] options)
        {
            if (s_Areas.Count == 0) Open(new Rect(0f, 0f, Screen.width, Screen.height));
            var area = s_Areas[s_Areas.Count - 1];
            float width = area.rect.width, height = LineHeight;
            foreach (var o in options ?? new GUILayoutOption[0])
                if (o.width) width = o.value; else height = o.value;
            s_Areas[s_Areas.Count - 1] = (area.rect, area.next + height);
            return new Rect(0f, area.next, width, height);
        }

        internal static void Skip(float pixels)
        {
            if (s_Areas.Count > 0) s_Areas[s_Areas.Count - 1] = (s_Areas[s_Areas.Count - 1].rect, s_Areas[s_Areas.Count - 1].next + pixels);
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) => Pressed(position);
        public static bool Button(Rect position, string text, GUIStyle style) => Pressed(position);
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void BeginGroup(Rect position) => Open(position);
        public static void EndGroup() => Close();
    }

    public class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) => GUI.Next(options);
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Pressed(GUI.Next(options));
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Pressed(GUI.Next(options));
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Next(options); return text; }
        public static void Space(float pixels) => GUI.Skip(pixels);
        public static void FlexibleSpace() { }
        public static void BeginArea(Rect screenRect) => GUI.Open(screenRect);
        public static void EndArea() => GUI.Close();
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption(true, width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption(false, height);
        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption(false, minHeight);
    }

    public class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }

    public class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
