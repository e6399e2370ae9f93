// A stand-in for the Unity engine, written for this project: the renderer, as text. What a frame draws is
// recorded as the frame's screen; numbers mark what can be acted on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine.Host
{
    public sealed class ScreenEntry
    {
        public int Number;
        public string Kind;
        public string Text;
        public Rect? Rect;
        public bool Enabled;
        public float Alpha;
        public string State;
        public string Place;
    }

    public static class TextScreen
    {
        private static List<ScreenEntry> _drawing = new List<ScreenEntry>();

        // The last frame's screen.
        public static List<ScreenEntry> Entries = new List<ScreenEntry>();
        public static string Header = string.Empty;

        internal static void Begin()
        {
            _drawing = new List<ScreenEntry>();
        }

        internal static void End()
        {
            Entries = _drawing;
            Header = string.Format(CultureInfo.InvariantCulture, "== {0} · frame {1} · {2:F2} s", Engine.Scene, Time.frameCount, Time.time);
        }

        internal static void Add(string kind, string text, Rect rect, bool actionable, bool enabled, float alpha, string state)
        {
            _drawing.Add(new ScreenEntry
            {
                Number = actionable ? _drawing.Count(e => e.Number > 0) + 1 : 0,
                Kind = kind,
                Text = text == null ? null : GUIStyle.Plain(text),
                Rect = rect,
                Enabled = enabled,
                Alpha = alpha,
                State = state
            });
        }

        private static double Round(float value)
        {
            return Math.Round(value) + 0.0;
        }

        internal static void AddCamera(Camera camera)
        {
            var p = camera.transform.position;
            _drawing.Add(new ScreenEntry { Kind = "camera", Place = string.Format(CultureInfo.InvariantCulture, "at {0},{1} size {2}", Round(p.x), Round(p.y), Round(camera.orthographicSize)), Enabled = true, Alpha = 1 });
        }

        internal static void AddSprite(SpriteRenderer sprite)
        {
            var p = sprite.transform.position;
            _drawing.Add(new ScreenEntry { Kind = "sprite", Text = sprite.gameObject.name, Place = string.Format(CultureInfo.InvariantCulture, "at {0:0},{1:0}", p.x, p.y), Enabled = true, Alpha = sprite.color.a });
        }

        internal static void AddText(GUIText text)
        {
            Add("guitext", text.text, new Rect(text.pixelOffset.x, Screen.height - text.pixelOffset.y, 0, 0), false, true, 1, null);
        }

        public static ScreenEntry Find(int number)
        {
            return Entries.FirstOrDefault(e => e.Number == number);
        }

        public static ScreenEntry Find(string text)
        {
            return Entries.FirstOrDefault(e => e.Number > 0 && e.Enabled && e.Text != null && e.Text.Contains(text));
        }

        public static string Text
        {
            get
            {
                var sb = new StringBuilder(Header).Append('\n');
                foreach (var e in Entries)
                {
                    sb.Append(e.Number > 0 ? ("[" + e.Number + "] ").PadRight(4) : "    ").Append(e.Kind);
                    if (e.State != null) sb.Append(' ').Append(e.State);
                    if (e.Text != null)
                    {
                        var lines = e.Text.Split('\n');
                        sb.Append(" \"").Append(string.Join("\n        ", lines)).Append('"');
                    }
                    if (e.Rect.HasValue) sb.Append(" (").Append(e.Rect.Value).Append(')');
                    if (e.Place != null) sb.Append(' ').Append(e.Place);
                    if (!e.Enabled) sb.Append(" disabled");
                    if (Math.Round(e.Alpha, 2) < 1) sb.Append(string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", e.Alpha));
                    sb.Append('\n');
                }
                return sb.ToString();
            }
        }
    }
}
