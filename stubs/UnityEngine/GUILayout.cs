// A stand-in for the Unity engine, written for this project: automatic layout, done as the calls come.
// Rows place controls at their own size from left to right; columns of a known width stretch them to it.
// Flexible space takes no room. A scroll view shows, and takes clicks for, only what lies in its view.
// Wrapped text in a row leaves the room that the row's later children took in the last pass, as Unity
// lays out before it draws.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, MinWidth, MaxWidth, MaxHeight, ExpandWidth, ExpandHeight }

        internal readonly Kind Type;
        internal readonly float Value;

        internal GUILayoutOption(Kind type, float value)
        {
            Type = type;
            Value = value;
        }

        internal static float? Find(GUILayoutOption[] options, Kind kind)
        {
            var option = options == null ? null : options.LastOrDefault(o => o.Type == kind);
            return option == null ? (float?)null : option.Value;
        }
    }

    public static class GUILayoutUtility
    {
        internal static Rect Last;

        public static Rect GetLastRect()
        {
            return Last;
        }

    }

    public static class GUILayout
    {
        private sealed class Group
        {
            public bool Horizontal;
            public float X, Y;
            public float? Width, Height;
            public float Room;
            public float Cursor, ContentWidth, ContentHeight;
            public GUILayoutOption[] Options;
            public int ScrollIndex = -1;
            public int Row;
            public List<float> Taken = new List<float>();
        }

        private static readonly Stack<Group> Groups = new Stack<Group>();
        private static readonly Dictionary<int, Vector2> ScrollContent = new Dictionary<int, Vector2>();
        private static readonly Dictionary<int, List<float>> RowTaken = new Dictionary<int, List<float>>();
        private static int _scrollViews, _rows;

        internal static void NewEvent()
        {
            _scrollViews = _rows = 0;
        }

        internal static void BeginPass()
        {
            Groups.Clear();
            Groups.Push(new Group { Width = Screen.width, Height = Screen.height, Room = Screen.width });
        }

        private static Group Top { get { return Groups.Peek(); } }

        private static Vector2 Next(Group g)
        {
            return g.Horizontal ? new Vector2(g.X + g.Cursor, g.Y) : new Vector2(g.X, g.Y + g.Cursor);
        }

        private static void Advance(Group g, float width, float height)
        {
            g.Cursor += g.Horizontal ? width : height;
            g.Taken.Add(width);
            g.ContentWidth = g.Horizontal ? g.Cursor : Math.Max(g.ContentWidth, width);
            g.ContentHeight = g.Horizontal ? Math.Max(g.ContentHeight, height) : g.Cursor;
        }

        private static float Limit(float value, GUILayoutOption[] options, GUILayoutOption.Kind? min, GUILayoutOption.Kind max)
        {
            var low = min.HasValue ? GUILayoutOption.Find(options, min.Value) : null;
            var high = GUILayoutOption.Find(options, max);
            if (high.HasValue) value = Math.Min(value, high.Value);
            if (low.HasValue) value = Math.Max(value, low.Value);
            return value;
        }

        // The next rect of the group being laid out, in the current GUI group's coordinates.
        internal static Rect Place(Vector2 size, GUIStyle style, GUIContent content, GUILayoutOption[] options)
        {
            var g = Top;
            var width = GUILayoutOption.Find(options, GUILayoutOption.Kind.Width);
            var stretch = GUILayoutOption.Find(options, GUILayoutOption.Kind.ExpandWidth);
            var w = width ?? (style != null && style.fixedWidth > 0 ? style.fixedWidth : (float?)null) ?? (!g.Horizontal && g.Width.HasValue && (stretch.HasValue ? stretch.Value > 0 : style == null || style.stretchWidth)
                              ? g.Width.Value : size.x);
            // Wrapped text keeps within the room its row has left.
            if (style != null && style.wordWrap && !width.HasValue) w = Math.Max(0, Math.Min(w, RoomLeft(g)));
            w = Limit(w, options, GUILayoutOption.Kind.MinWidth, GUILayoutOption.Kind.MaxWidth);
            var h = style != null && content != null && style.wordWrap ? style.CalcHeight(content, w) : size.y;
            h = Limit(h, options, null, GUILayoutOption.Kind.MaxHeight);
            var p = Next(g);
            Advance(g, w, h);
            return GUILayoutUtility.Last = new Rect(p.x, p.y, w, h);
        }

        private static float RoomLeft(Group g)
        {
            List<float> last;
            var later = g.Horizontal && RowTaken.TryGetValue(g.Row, out last) ? last.Skip(g.Taken.Count + 1).Sum() : 0;
            return g.Horizontal ? g.Room - g.Cursor - later : g.Room;
        }

        private static void BeginGroup(bool horizontal, GUILayoutOption[] options)
        {
            var parent = Top;
            var p = Next(parent);
            var width = GUILayoutOption.Find(options, GUILayoutOption.Kind.Width)
                        ?? (!parent.Horizontal && parent.Width.HasValue ? parent.Width : null);
            Groups.Push(new Group { Horizontal = horizontal, X = p.x, Y = p.y, Width = width, Room = width ?? RoomLeft(parent), Options = options, Row = horizontal ? _rows++ : 0 });
        }

        private static Group EndGroup()
        {
            var g = Groups.Count > 1 ? Groups.Pop() : Top;
            if (g.Horizontal) RowTaken[g.Row] = g.Taken;
            var w = Limit(g.Width ?? g.ContentWidth, g.Options, GUILayoutOption.Kind.MinWidth, GUILayoutOption.Kind.MaxWidth);
            var h = Limit(g.Height ?? g.ContentHeight, g.Options, null, GUILayoutOption.Kind.MaxHeight);
            Advance(Top, w, h);
            GUILayoutUtility.Last = new Rect(g.X, g.Y, w, h);
            return g;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(true, options); }
        public static void EndHorizontal() { EndGroup(); }
        public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(false, options); }
        public static void EndVertical() { EndGroup(); }

        public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIStyle.none); }
        /// <summary>
        /// The style is ignored in this stub, whereas Unity draws it as the area's background.
        /// </summary>
        public static void BeginArea(Rect screenRect, GUIStyle style)
        {
            var rect = GUI.ToScreen(screenRect);
            GUI.PushClip(rect, rect.position);
            Groups.Push(new Group { Width = screenRect.width, Height = screenRect.height, Room = screenRect.width });
        }

        public static void EndArea()
        {
            if (Groups.Count > 1) Groups.Pop();
            GUI.PopClip();
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
        {
            // The content size comes from this scroll view's previous pass, counted by call order
            // since NewEvent. Unity instead measures it in its own layout event before drawing. On
            // its first pass, outside a column of known height, the view gets height 0.
            var index = _scrollViews++;
            Vector2 content;
            var known = ScrollContent.TryGetValue(index, out content);
            var parent = Top;
            // As tall as its content, within the room that a column of known height has left.
            var room = !parent.Horizontal && parent.Height.HasValue ? parent.Height.Value - parent.Cursor : float.MaxValue;
            var height = known ? Math.Min(content.y, room) : room == float.MaxValue ? 0 : room;
            var view = Place(new Vector2(content.x, Math.Max(0, height)), null, null, options);
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, content.x - view.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, content.y - view.height));
            GUI.Show("scroll", string.Format("at {0},{1} of {2}x{3}", Math.Round(scrollPosition.x), Math.Round(scrollPosition.y),
                                             Math.Round(content.x), Math.Round(content.y)), view, false);
            var screen = GUI.ToScreen(view);
            GUI.PushClip(screen, screen.position - scrollPosition);
            Groups.Push(new Group { Width = view.width, Room = view.width, ScrollIndex = index });
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            var g = Top;
            if (g.ScrollIndex >= 0)
            {
                ScrollContent[g.ScrollIndex] = new Vector2(g.ContentWidth, g.ContentHeight);
                Groups.Pop();
            }
            GUI.PopClip();
        }

        /// <summary>
        /// Unlike Unity, where flexible space takes up the spare room, nothing after it is pushed
        /// toward the far end.
        /// </summary>
        public static void FlexibleSpace()
        {
        }

        public static void Label(string text, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), GUI.skin.label, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Temp(text), style, options); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            GUI.Label(Place(style.CalcSize(content), style, content, options), content, style);
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), GUI.skin.button, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(GUIContent.Temp(text), style, options); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Button(content, GUI.skin.button, options); }

        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Button(Place(style.CalcSize(content), style, null, options), content, style);
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, GUIContent.Temp(text), GUI.skin.toggle, options); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Toggle(Place(style.CalcSize(content), style, null, options), value, content, style);
        }

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return TextField(text, maxLength, GUI.skin.textField, options); }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.TextField(Place(style.CalcSize(GUIContent.Temp(text)), style, null, options), text, maxLength, style);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return SelectionGrid(selected, Array.ConvertAll(texts, t => new GUIContent(t)), xCount, GUI.skin.button, options);
        }

        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, GUIStyle style, params GUILayoutOption[] options)
        {
            var cell = contents.Length == 0 ? Vector2.zero : new Vector2(contents.Max(c => style.CalcSize(c).x), contents.Max(c => style.CalcSize(c).y));
            var rows = (contents.Length + Math.Max(1, xCount) - 1) / Math.Max(1, xCount);
            return GUI.SelectionGrid(Place(new Vector2(cell.x * xCount, cell.y * rows), style, null, options), selected, contents, xCount, style);
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MaxWidth, maxWidth); }
        public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MaxHeight, maxHeight); }
        /// <summary>
        /// The value is stored but no layout step reads ExpandHeight, so it has no effect here,
        /// unlike in Unity.
        /// </summary>
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1 : 0); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1 : 0); }
    }
}
