// Stand-in of the Unity engine: the immediate-mode GUI calls that the game's scripts make. Each call
// adds a line to StandIn.Drawn, in screen pixels; Button and HorizontalSlider answer the pointer.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }

    public sealed class RectOffset
    {
        public int left, right, top, bottom;
    }

    public sealed class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
        public Font font;
        public TextAnchor alignment;
        public RectOffset padding = new RectOffset(), border = new RectOffset();
    }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;

        public static void Label(Rect position, string text) => Draw("label", Quote(text), position);
        public static void Label(Rect position, string text, GUIStyle style) => Draw("label", Quote(text), position);
        public static void Box(Rect position, string text, GUIStyle style) => Draw("box", Shown(text, style), position);
        public static void DrawTexture(Rect position, Texture image) => Draw("texture", image ? image.name : "none", position);
        public static bool Button(Rect position, string text) => Button(position, text, null);

        // True in the frame of a release inside the button, when the press was inside it too and
        // fell on a button drawn in the frame of the press (Unity's hot control).
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            var rect = Draw("button", Shown(text, style), position);
            if (StandIn.mouseDown && rect.Contains(StandIn.pointer)) StandIn.pressOnButton = true;
            if (!StandIn.mouseUp || !StandIn.pressOnButton || !rect.Contains(StandIn.pressPoint) || !rect.Contains(StandIn.pointer)) return false;
            StandIn.pressOnButton = false;
            return true;
        }

        // Follows a press that began inside it, wherever the pointer then goes, up to its ends.
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            var rect = Draw("slider", value.ToString("0.##"), position);
            if (StandIn.mouseDown && rect.Contains(StandIn.pointer)) StandIn.pressOnSlider = true;
            if ((StandIn.mouseHeld || StandIn.mouseUp) && StandIn.pressOnSlider)
                value = leftValue + (rightValue - leftValue) * Mathf.Clamp01((StandIn.pointer.x - rect.x) / rect.width);
            return value;
        }

        static string Quote(string text) => "\"" + text.Replace("\n", "\\n") + "\"";
        static string Shown(string text, GUIStyle style) => text == "" && style?.normal.background ? $"[{style.normal.background.name}]" : Quote(text);

        static int Pixel(float f) => (int)Math.Round(f);

        static Rect Draw(string kind, string what, Rect r)
        {
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0));
            var screen = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
            StandIn.Drawn.Add($"{kind} {what} {Pixel(screen.x)},{Pixel(screen.y)} {Pixel(screen.width)}x{Pixel(screen.height)}" + (color.a == 0 ? " hidden" : ""));
            return screen;
        }
    }
}
