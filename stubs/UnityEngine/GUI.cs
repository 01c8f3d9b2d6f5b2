// A stand-in for the Unity engine: immediate-mode GUI that records what a pass draws and answers one click.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class Texture : Object
    {
        public int width, height;
    }

    /// <summary>A blank texture: only its size is kept.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class GUI
    {
        /// <summary>One thing drawn: its kind, its rect on screen, its text and the font size it used.</summary>
        public struct Drawn
        {
            public string kind, text;
            public Rect rect;
            public int fontSize;
        }

        struct Group
        {
            public float offsetX, offsetY;
            public Rect clip;
        }

        public static int depth;
        public static GUISkin skin;
        /// <summary>Host only: what the current pass drew, in order.</summary>
        public static readonly List<Drawn> drawn = new List<Drawn>();
        static readonly Stack<Group> groups = new Stack<Group>();
        static (float x, float y)? click;

        /// <summary>Host only: starts a pass, with the screen point of this frame's mouse click, if any.</summary>
        public static void beginPass((float x, float y)? mouseClick)
        {
            drawn.Clear();
            groups.Clear();
            groups.Push(new Group { clip = new Rect(0, 0, Screen.width, Screen.height) });
            click = mouseClick;
        }

        public static void BeginGroup(Rect position)
        {
            Group parent = groups.Peek();
            Rect onScreen = toScreen(position);
            groups.Push(new Group { offsetX = onScreen.x, offsetY = onScreen.y, clip = intersect(parent.clip, onScreen) });
        }

        public static void EndGroup()
        {
            groups.Pop();
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill)
        {
            record("Texture", position, image.name, null);
        }

        public static void Label(Rect position, string text)
        {
            Label(position, text, skin.label);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            record("Label", position, text, style);
        }

        public static bool Button(Rect position, GUIContent content)
        {
            return button(position, null, null);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return button(position, text, style);
        }

        /// <summary>The click goes to the first button drawn under it, inside all its groups; no later one gets it.</summary>
        static bool button(Rect position, string text, GUIStyle style)
        {
            Rect visible = record("Button", position, text, style);
            if (click is (float x, float y) && visible.Contains(x, y))
            {
                click = null;
                return true;
            }
            return false;
        }

        /// <summary>Records what shows of it inside all its groups, and returns that part on screen.</summary>
        static Rect record(string kind, Rect position, string text, GUIStyle style)
        {
            Rect onScreen = toScreen(position);
            Rect visible = intersect(groups.Peek().clip, onScreen);
            if (visible.width > 0 && visible.height > 0)
                drawn.Add(new Drawn { kind = kind, rect = onScreen, text = text, fontSize = style == null ? 0 : style.fontSize });
            return visible;
        }

        static Rect toScreen(Rect position)
        {
            Group group = groups.Peek();
            return new Rect(position.x + group.offsetX, position.y + group.offsetY, position.width, position.height);
        }

        static Rect intersect(Rect a, Rect b)
        {
            float left = System.Math.Max(a.x, b.x), top = System.Math.Max(a.y, b.y);
            float right = System.Math.Min(a.x + a.width, b.x + b.width), bottom = System.Math.Min(a.y + a.height, b.y + b.height);
            return new Rect(left, top, System.Math.Max(0, right - left), System.Math.Max(0, bottom - top));
        }
    }
}
