// A stand-in for the Unity engine, written for this project: the immediate-mode GUI.
// Controls answer the frame's event as Unity's do (a press and a release on the same control, nothing while
// GUI.enabled is false) and, on Repaint, put themselves on the host's text screen (Host/TextScreen.cs).
using System;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
    public static class GUIUtility
    {
        private static int _lastId;

        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }

        internal static void ResetIds()
        {
            _lastId = 0;
        }

        /// <summary>
        /// In this stub every overload ignores its hint, focus type and rect, and ids just count up
        /// from 1 after each ResetIds; Unity's ids also depend on the hint and focus type.
        /// </summary>
        public static int GetControlID(FocusType focus)
        {
            return ++_lastId;
        }

        public static int GetControlID(int hint, FocusType focus)
        {
            return ++_lastId;
        }

        public static int GetControlID(FocusType focus, Rect position)
        {
            return ++_lastId;
        }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            var pivot = pivotPoint + GUI.Origin;
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one)
                         * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public static class GUI
    {
        private struct Clip
        {
            public Vector2 Origin;
            public Rect Area;
        }

        private static readonly Stack<Clip> Clips = new Stack<Clip>();
        private static readonly GUISkin DefaultSkin = new GUISkin { name = "default" };
        private static GUISkin _skin;
        private static Event _lastEvent;

        public static GUISkin skin { get { return _skin ?? DefaultSkin; } set { _skin = value; } }
        public static Color color { get; set; }
        public static Color backgroundColor { get; set; }
        public static bool enabled { get; set; }
        public static Matrix4x4 matrix { get; set; }

        internal static Vector2 Origin { get { return Clips.Count == 0 ? Vector2.zero : Clips.Peek().Origin; } }
        private static Rect Area { get { return Clips.Count == 0 ? new Rect(0, 0, Screen.width, Screen.height) : Clips.Peek().Area; } }

        // Each behaviour's OnGUI starts from Unity's defaults.
        internal static void BeginPass(Event e)
        {
            if (e != _lastEvent) GUILayout.NewEvent();
            _lastEvent = e;
            Event.current = e;
            _skin = null;
            color = backgroundColor = Color.white;
            enabled = true;
            matrix = Matrix4x4.identity;
            Clips.Clear();
            GUIUtility.ResetIds();
            GUILayout.BeginPass();
        }

        internal static void EndPass()
        {
            Event.current = null;
        }

        internal static void PushClip(Rect screenRect, Vector2 origin)
        {
            var area = Area;
            var x = Math.Max(area.x, screenRect.x);
            var y = Math.Max(area.y, screenRect.y);
            var clipped = new Rect(x, y, Math.Max(0, Math.Min(area.xMax, screenRect.xMax) - x), Math.Max(0, Math.Min(area.yMax, screenRect.yMax) - y));
            Clips.Push(new Clip { Origin = origin, Area = clipped });
        }

        internal static void PopClip()
        {
            if (Clips.Count > 0) Clips.Pop();
        }

        internal static Rect ToScreen(Rect local)
        {
            return new Rect(local.x + Origin.x, local.y + Origin.y, local.width, local.height);
        }

        private static bool Hit(Rect screenRect)
        {
            var p = Event.current.pointer;
            return screenRect.Contains(p) && Area.Contains(p);
        }

        // On Repaint: puts the control on the screen, where it can be seen.
        internal static void Show(string kind, string text, Rect local, bool actionable, string state = null)
        {
            if (Event.current.type != EventType.Repaint) return;
            var screenRect = ToScreen(local);
            if (!screenRect.Overlaps(Area)) return;
            TextScreen.Add(kind, text, Transform(screenRect), actionable, enabled, color.a, state);
        }

        internal static void ShowAlpha(string kind, string text, Rect local, float alpha)
        {
            var saved = color;
            color = new Color(color.r, color.g, color.b, alpha);
            Show(kind, text, local, false);
            color = saved;
        }

        private static string Text(GUIContent content)
        {
            if (content == null) return string.Empty;
            return content.image ? content.text + (content.text.Length > 0 ? " " : string.Empty) + "[" + content.image.name + "]" : content.text;
        }

        private static Rect Transform(Rect r)
        {
            var a = matrix.MultiplyPoint3x4(new Vector3(r.x, r.y, 0));
            var b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.y, 0));
            var c = matrix.MultiplyPoint3x4(new Vector3(r.x, r.yMax, 0));
            var d = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
            var minX = Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x));
            var minY = Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y));
            return new Rect(minX, minY, Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x)) - minX, Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y)) - minY);
        }

        // Press and release on the same control: true once, on the release.
        internal static bool Press(int id, Rect local)
        {
            var e = Event.current;
            var screenRect = ToScreen(local);
            switch (e.GetTypeForControl(id))
            {
                case EventType.MouseDown:
                    if (enabled && Hit(screenRect))
                    {
                        GUIUtility.hotControl = id;
                        e.Use();
                    }
                    break;
                case EventType.MouseDrag:
                    if (GUIUtility.hotControl == id) e.Use();
                    break;
                case EventType.MouseUp:
                    if (GUIUtility.hotControl == id)
                    {
                        GUIUtility.hotControl = 0;
                        e.Use();
                        return enabled && Hit(screenRect);
                    }
                    break;
            }
            return false;
        }

        public static void Label(Rect position, string text)
        {
            Label(position, GUIContent.Temp(text), skin.label);
        }

        /// <summary>
        /// The style is ignored here, and in every control below that takes one; Unity draws and
        /// sizes the control with it, while this stub only puts the text on the text screen.
        /// </summary>
        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Show("label", Text(content), position, false);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Box(position, GUIContent.Temp(text), style);
        }

        public static void Box(Rect position, GUIContent content, GUIStyle style)
        {
            Show("box", Text(content), position, false);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            var id = GUIUtility.GetControlID(FocusType.Native);
            Show("button", Text(content), position, true);
            return Press(id, position);
        }

        public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style)
        {
            var id = GUIUtility.GetControlID(FocusType.Native);
            Show("toggle", Text(content), position, true, value ? "[x]" : "[ ]");
            if (!Press(id, position)) return value;
            return !value;
        }

        public static string TextField(Rect position, string text, GUIStyle style)
        {
            return TextField(position, text, -1, style);
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            return Field(position, text, maxLength, "field", null);
        }

        // Takes the keyboard on a press; what the host types replaces its text.
        internal static string Field(Rect position, string text, int maxLength, string kind, Func<string, string> shown)
        {
            var id = GUIUtility.GetControlID(FocusType.Keyboard);
            var e = Event.current;
            Show(kind, shown == null ? text : shown(text ?? string.Empty), position, true);
            if (e.type == EventType.MouseDown && enabled && Hit(ToScreen(position)))
                GUIUtility.keyboardControl = id;
            Press(id, position);
            if (e.type == EventType.KeyDown && e.Typed != null && enabled && GUIUtility.keyboardControl == id)
            {
                // The typed text replaces the whole field at once, cut to maxLength, whereas Unity
                // edits the text at the cursor one key at a time.
                text = maxLength >= 0 && e.Typed.Length > maxLength ? e.Typed.Substring(0, maxLength) : e.Typed;
                e.Use();
            }
            return text;
        }

        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
        {
            return Field(position, password, maxLength, "password", text => new string(maskChar, text.Length));
        }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            return Field(position, text, -1, "area", null);
        }

        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style)
        {
            return Field(position, text, maxLength, "area", null);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slider(position, value, leftValue, rightValue, true);
        }

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
        {
            return Slider(position, value, topValue, bottomValue, false);
        }

        // A press on the bar, and a drag while it is held, set the value at that point.
        private static float Slider(Rect position, float value, float start, float end, bool horizontal)
        {
            var id = GUIUtility.GetControlID(FocusType.Passive);
            var e = Event.current;
            var screenRect = ToScreen(position);
            Show("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture), position, true);
            var pressed = e.type == EventType.MouseDown && enabled && Hit(screenRect);
            if (pressed) GUIUtility.hotControl = id;
            if (pressed || (e.type == EventType.MouseDrag && GUIUtility.hotControl == id))
            {
                var along = horizontal ? (e.pointer.x - screenRect.x) / screenRect.width : (e.pointer.y - screenRect.y) / screenRect.height;
                value = start + Mathf.Clamp01(along) * (end - start);
                e.Use();
            }
            else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
            {
                GUIUtility.hotControl = 0;
                e.Use();
            }
            return value;
        }

        public static void BeginGroup(Rect position)
        {
            var screenRect = ToScreen(position);
            PushClip(screenRect, screenRect.position);
        }

        public static void EndGroup()
        {
            PopClip();
        }

        // The view's content is placed less the scroll position; only what lies in the view is shown and takes clicks.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
            Show("scroll", string.Format(System.Globalization.CultureInfo.InvariantCulture, "at {0},{1} of {2}x{3}", Math.Round(scrollPosition.x),
                                         Math.Round(scrollPosition.y), Math.Round(viewRect.width), Math.Round(viewRect.height)), position, false);
            var screenRect = ToScreen(position);
            PushClip(screenRect, screenRect.position - scrollPosition - viewRect.position);
            return scrollPosition;
        }

        public static void EndScrollView(bool handleScrollWheel)
        {
            // handleScrollWheel is ignored, so the wheel never scrolls the view in this stub; in
            // Unity, when it is true, the wheel scrolls the view.
            PopClip();
        }

        public delegate void WindowFunction(int id);

        private static int _dragWindowId, _windowId;
        private static Rect _windowRect;
        private static readonly Dictionary<int, KeyValuePair<int, Rect>> Moved = new Dictionary<int, KeyValuePair<int, Rect>>();

        // The window's function draws its inside at once; GUI.DragWindow moves it by a drag that nothing inside took.
        // A window dragged in this frame stays where it was dragged to for the rest of the frame, whatever rect is passed.
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content, GUIStyle style)
        {
            KeyValuePair<int, Rect> moved;
            if (Moved.TryGetValue(id, out moved) && moved.Key == Time.frameCount) clientRect = moved.Value;
            Show("window", Text(content), clientRect, false);
            var savedRect = _windowRect;
            var savedId = _windowId;
            _windowRect = clientRect;
            _windowId = id;
            BeginGroup(clientRect);
            func(id);
            EndGroup();
            var result = _windowRect;
            _windowRect = savedRect;
            _windowId = savedId;
            return result;
        }

        public static void DragWindow()
        {
            var id = GUIUtility.GetControlID(FocusType.Passive);
            var e = Event.current;
            switch (e.type)
            {
                case EventType.MouseDown:
                    if (enabled && Area.Contains(e.pointer))
                    {
                        GUIUtility.hotControl = id;
                        _dragWindowId = id;
                        e.Use();
                    }
                    break;
                case EventType.MouseDrag:
                    if (GUIUtility.hotControl == id && _dragWindowId == id)
                    {
                        _windowRect.position += e.delta;
                        Moved[_windowId] = new KeyValuePair<int, Rect>(Time.frameCount, _windowRect);
                        e.Use();
                    }
                    break;
                case EventType.MouseUp:
                    if (GUIUtility.hotControl == id)
                    {
                        GUIUtility.hotControl = 0;
                        e.Use();
                    }
                    break;
            }
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
        {
            // alphaBlend is ignored and nothing is drawn: only the texture's name and coordinates
            // go on the text screen, where Unity draws that part of the image.
            if (image) Show("texture", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1:0.###},{2:0.###} {3:0.###}x{4:0.###}", image.name,
                                                     texCoords.x, texCoords.y, texCoords.width, texCoords.height), position, false);
        }

        // One press and release on a cell selects it.
        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            var id = GUIUtility.GetControlID(FocusType.Native);
            if (contents.Length == 0) return selected;
            xCount = Math.Max(1, xCount);
            var rows = (contents.Length + xCount - 1) / xCount;
            var width = position.width / xCount;
            var height = position.height / rows;
            var pressed = -1;
            for (int i = 0; i < contents.Length; i++)
            {
                var cell = new Rect(position.x + i % xCount * width, position.y + i / xCount * height, width, height);
                Show("option", contents[i].text, cell, true, i == selected ? "[x]" : "[ ]");
                if (Event.current.type == EventType.MouseUp && GUIUtility.hotControl == id && Hit(ToScreen(cell))) pressed = i;
                if (Event.current.type == EventType.MouseDown && GUIUtility.hotControl == 0 && enabled && Hit(ToScreen(cell)))
                {
                    GUIUtility.hotControl = id;
                    Event.current.Use();
                }
            }
            if (Event.current.type == EventType.MouseUp && GUIUtility.hotControl == id)
            {
                GUIUtility.hotControl = 0;
                Event.current.Use();
                if (pressed >= 0 && enabled && pressed != selected)
                {
                    return pressed;
                }
            }
            return selected;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawTexture(position, image, ScaleMode.StretchToFill, true);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            DrawTexture(position, image, scaleMode, alphaBlend, 0);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            // scaleMode, alphaBlend and imageAspect are ignored, unlike in Unity, which uses them
            // to fit and blend the image; only the texture's name is put on the screen.
            if (image) Show("texture", image.name, position, false);
        }
    }
}
