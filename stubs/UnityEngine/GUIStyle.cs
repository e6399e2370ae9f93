// A stand-in for the Unity engine, written for this project: events, contents, styles and skins of the IMGUI.
// Text is measured in a fixed cell (7 x 16 pixels); no fonts are drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        DragUpdated = 9,
        DragPerform = 10,
        Ignore = 11,
        Used = 12,
        ValidateCommand = 13,
        ExecuteCommand = 14,
        DragExited = 15,
        ContextClick = 16
    }

    public enum FocusType
    {
        Native,
        Keyboard,
        Passive
    }

    public sealed class Event
    {
        internal Vector2 screenPosition;
        internal string Typed;

        public static Event current { get; internal set; }

        public EventType type { get; set; }
        public Vector2 delta { get; set; }
        public int button { get; set; }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
        }

        // In the coordinates of the current GUI group, as Unity gives it.
        public Vector2 mousePosition
        {
            get { return pointer - GUI.Origin; }
        }

        // The pointer through the inverse of GUI.matrix, so that a control answers where it is drawn.
        internal Vector2 pointer
        {
            get
            {
                var m = GUI.matrix;
                float x = screenPosition.x - m[0, 3], y = screenPosition.y - m[1, 3], det = m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0];
                return new Vector2((m[1, 1] * x - m[0, 1] * y) / det, (m[0, 0] * y - m[1, 0] * x) / det);
            }
        }

        public void Use()
        {
            type = EventType.Used;
        }

        // Mouse presses and drags are for the control that holds the mouse, once one does.
        public EventType GetTypeForControl(int controlID)
        {
            if (GUIUtility.hotControl != 0 && GUIUtility.hotControl != controlID
                && (type == EventType.MouseDown || type == EventType.MouseDrag))
                return EventType.Ignore;
            return type;
        }
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();

        public string text;
        public Texture image;
        public string tooltip;

        public GUIContent() : this(string.Empty) { }
        public GUIContent(string text) : this(text, null, string.Empty) { }
        public GUIContent(string text, string tooltip) : this(text, null, tooltip) { }
        public GUIContent(Texture image) : this(string.Empty, image, string.Empty) { }
        public GUIContent(string text, Texture image) : this(text, image, string.Empty) { }
        public GUIContent(GUIContent src) : this(src.text, src.image, src.tooltip) { }

        public GUIContent(string text, Texture image, string tooltip)
        {
            this.text = text;
            this.image = image;
            this.tooltip = tooltip;
        }

        /// <summary>
        /// This stub makes a new content on every call, while Unity reuses one shared instance.
        /// </summary>
        internal static GUIContent Temp(string text)
        {
            return new GUIContent(text);
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }

    public class GUIStyle
    {
        public const int CharWidth = 7;
        public const int LineHeight = 16;
        private static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), onHover = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle()
        {
            name = string.Empty;
            stretchWidth = true;
            richText = true;
        }

        /// <summary>
        /// The font is not copied here, and the four state objects are shared with the source, so
        /// setting copy.normal.textColor also changes the source; Unity's copy takes the font and
        /// gets state objects of its own.
        /// </summary>
        public GUIStyle(GUIStyle other) : this()
        {
            name = other.name;
            normal = other.normal;
            hover = other.hover;
            active = other.active;
            onHover = other.onHover;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            stretchWidth = other.stretchWidth;
            wordWrap = other.wordWrap;
            richText = other.richText;
            alignment = other.alignment;
        }

        internal GUIStyle(string name, int left, int right, int top, int bottom) : this()
        {
            this.name = name;
            padding = new RectOffset(left, right, top, bottom);
        }

        /// <summary>
        /// Each read gives a new style in this stub, while Unity hands back one shared instance.
        /// </summary>
        public static GUIStyle none { get { return new GUIStyle(); } }

        public string name { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool stretchWidth { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; }
        public TextAnchor alignment { get; set; }

        // A style named as a string is looked up in the current skin, as Unity does.
        public static implicit operator GUIStyle(string name)
        {
            return GUI.skin.GetStyle(name);
        }

        internal static string Plain(string text)
        {
            return Tags.Replace(text ?? string.Empty, string.Empty);
        }

        internal string[] Lines(GUIContent content)
        {
            var text = content == null ? string.Empty : content.text ?? string.Empty;
            return (richText ? Plain(text) : text).Split('\n');
        }

        public Vector2 CalcSize(GUIContent content)
        {
            var lines = Lines(content);
            var width = lines.Max(l => l.Length) * CharWidth + padding.horizontal;
            var height = lines.Length * LineHeight + padding.vertical;
            if (content != null && content.image != null)
            {
                width += content.image.width;
                height = Math.Max(height, content.image.height + padding.vertical);
            }
            return new Vector2(fixedWidth > 0 ? fixedWidth : width, fixedHeight > 0 ? fixedHeight : height);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            if (fixedHeight > 0) return fixedHeight;
            // Wrapping here cuts each line after a fixed count of cells and ignores word breaks,
            // while Unity wraps at word boundaries. Example: width 100 with no padding allows 14
            // cells, so a 30-character line counts (30 + 13) / 14 = 3 lines.
            var perLine = Math.Max(1, (int)((width - padding.horizontal) / CharWidth));
            var lines = Lines(content).Sum(l => wordWrap ? Math.Max(1, (l.Length + perLine - 1) / perLine) : 1);
            return lines * LineHeight + padding.vertical;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle("box", 4, 4, 2, 2);
        public GUIStyle label = new GUIStyle("label", 0, 0, 2, 2) { wordWrap = true };
        public GUIStyle button = new GUIStyle("button", 6, 6, 4, 4);
        public GUIStyle toggle = new GUIStyle("toggle", 16, 0, 2, 2);
        public GUIStyle textField = new GUIStyle("textfield", 3, 3, 2, 2);
        public GUIStyle textArea = new GUIStyle("textarea", 3, 3, 2, 2) { wordWrap = true };
        public GUIStyle window = new GUIStyle("window", 6, 6, 20, 6);
        public GUIStyle horizontalSlider = new GUIStyle("horizontalslider", 0, 0, 0, 0) { fixedHeight = 12 };
        public GUIStyle horizontalSliderThumb = new GUIStyle("horizontalsliderthumb", 0, 0, 0, 0) { fixedWidth = 12, fixedHeight = 12 };
        public GUIStyle verticalSlider = new GUIStyle("verticalslider", 0, 0, 0, 0) { fixedWidth = 12, stretchWidth = false };
        public GUIStyle verticalSliderThumb = new GUIStyle("verticalsliderthumb", 0, 0, 0, 0) { fixedWidth = 12, fixedHeight = 12 };
        public GUIStyle scrollView = new GUIStyle("scrollview", 0, 0, 0, 0);
        public GUIStyle horizontalScrollbar = new GUIStyle("horizontalscrollbar", 0, 0, 0, 0) { fixedHeight = 15 };
        public GUIStyle verticalScrollbar = new GUIStyle("verticalscrollbar", 0, 0, 0, 0) { fixedWidth = 15 };
        public GUIStyle[] customStyles = new GUIStyle[0];

        private IEnumerable<GUIStyle> Styles
        {
            get
            {
                return new[] { box, label, button, toggle, textField, textArea, window, horizontalSlider, horizontalSliderThumb,
                               verticalSlider, verticalSliderThumb, scrollView, horizontalScrollbar, verticalScrollbar }.Concat(customStyles);
            }
        }

        public GUIStyle FindStyle(string styleName)
        {
            return Styles.FirstOrDefault(s => string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase));
        }

        // A missing style is logged, and the plain one stands for it.
        public GUIStyle GetStyle(string styleName)
        {
            // Unity logs this through its debug log and returns the skin's error style, while this
            // stub writes to standard error and returns a new plain style each time.
            var style = FindStyle(styleName);
            if (style != null) return style;
            Console.Error.WriteLine("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return new GUIStyle();
        }
    }
}
