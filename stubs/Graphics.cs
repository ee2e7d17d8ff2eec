// A plain stand-in for Unity's rendering and immediate-mode GUI, not the real thing: nothing is drawn.
// Materials and colours are plain values, the camera maps world units to pixels of an 800x600
// screen, and GUI keeps what OnGUI drew each frame for the host to print, with the host's clicks
// and typing as input.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static bool operator ==(Color x, Color y) => x.Equals(y);
        public static bool operator !=(Color x, Color y) => !x.Equals(y);
        public override bool Equals(object other) => other is Color c && (r, g, b, a) == (c.r, c.g, c.b, c.a);
        public override int GetHashCode() => (r, g, b, a).GetHashCode();

        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color blue => new Color(0, 0, 1);
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;

        // The object's own copy of its material.
        public Material material
        {
            get => own ??= new Material { color = sharedMaterial.color };
            set => own = value;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            return new Vector3(400 + 40 * d.x, 300 + 40 * d.y, d.z);
        }
    }

    public class GUISkin : Object
    {
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        public static GUISkin skin;
        // What OnGUI drew in the last frame: labels, [buttons] and <N: text fields>.
        public static List<string> drawn = new List<string>();
        // The button the host clicked and the text it typed into fields, for the next frame.
        public static string clicked;
        public static Dictionary<int, string> typed = new Dictionary<int, string>();
        static int fields;

        public static void Label(Rect position, string text) => drawn.Add(text);

        public static bool Button(Rect position, string text)
        {
            drawn.Add("[" + text + "]");
            return text == clicked;
        }

        public static string TextField(Rect position, string text)
        {
            typed.TryGetValue(fields, out var typedText);
            text = typedText ?? text;
            drawn.Add("<" + fields++ + ": " + text + ">");
            return text;
        }

        internal static void BeginFrame()
        {
            drawn.Clear();
            fields = 0;
        }

        internal static void EndFrame()
        {
            clicked = null;
            typed.Clear();
        }
    }
}
