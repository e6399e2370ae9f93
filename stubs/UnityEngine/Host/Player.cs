// A stand-in for the Unity engine, written for this project: the console, which plays the player's part.
// Each command queues a frame's input at a time; the host then runs the frames it needs and prints the screen.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine.Host
{
    public static class Player
    {
        private const int MostFrames = 3000;
        private const float DragStep = 20;

        // Runs at least one frame, then on while something is still to come.
        public static string Run()
        {
            var frames = 0;
            do
            {
                Engine.RunFrame();
            } while (Engine.Busy && ++frames < MostFrames);
            return TextScreen.Text;
        }

        public static string Start(string scene)
        {
            Engine.Start(scene);
            return Run();
        }

        public static string Wait(int frames)
        {
            for (int i = 1; i < frames; i++) Engine.RunFrame();
            return Run();
        }

        public static string Tap(float x, float y)
        {
            var p = new Vector2(x, y);
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseDown, Point = p, Touch = TouchPhase.Began });
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseUp, Point = p, Touch = TouchPhase.Ended });
            return Run();
        }

        public static string Drag(float x1, float y1, float x2, float y2)
        {
            Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2);
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseDown, Point = from, Touch = TouchPhase.Began });
            // The finger moves at most DragStep pixels a frame, as a hand would.
            var steps = Math.Max(1, (int)Math.Ceiling((to - from).magnitude / DragStep));
            var last = from;
            for (int i = 1; i <= steps; i++)
            {
                var p = from + (to - from) * ((float)i / steps);
                Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseDrag, Point = p, Delta = p - last, Touch = TouchPhase.Moved });
                last = p;
            }
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseUp, Point = to, Touch = TouchPhase.Ended });
            return Run();
        }

        public static string Click(int number)
        {
            return Click(TextScreen.Find(number), "no control " + number);
        }

        public static string Click(string text)
        {
            return Click(TextScreen.Find(text), "no enabled control with \"" + text + "\"");
        }

        private static string Click(ScreenEntry entry, string missing)
        {
            if (entry == null) return missing + "\n";
            var p = entry.Rect.Value.center;
            return Tap(p.x, p.y);
        }

        // The field takes the text, as if typed into it.
        public static string Type(int number, string text)
        {
            var entry = TextScreen.Find(number);
            if (entry == null) return "no control " + number + "\n";
            var p = entry.Rect.Value.center;
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseDown, Point = p });
            Engine.Input.Enqueue(new FrameInput { Mouse = EventType.MouseUp, Point = p });
            Engine.Input.Enqueue(new FrameInput { Point = p, Typed = text });
            return Run();
        }

        // One command a line; the screen after each, then a line ">".
        public static void Console(string scene, TextReader input, TextWriter output)
        {
            output.Write(Start(scene));
            output.WriteLine(">");
            string line;
            while ((line = input.ReadLine()) != null)
            {
                var words = line.Trim().Split(new[] { ' ' }, 2);
                var rest = words.Length > 1 ? words[1] : string.Empty;
                if (words[0] == "quit") break;
                output.Write(Command(words[0], rest));
                output.WriteLine(">");
            }
        }

        private static string Command(string name, string rest)
        {
            int number;
            var args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float[] n = Array.ConvertAll(args, a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : float.NaN);
            switch (name)
            {
                case "":
                    return Run();
                case "click":
                    return int.TryParse(rest, out number) ? Click(number) : Click(rest);
                case "type":
                    var parts = rest.Split(new[] { ' ' }, 2);
                    return parts.Length == 2 && int.TryParse(parts[0], out number) ? Type(number, parts[1]) : "usage: type N TEXT\n";
                case "tap":
                    return n.Length == 2 && !float.IsNaN(n[0] + n[1]) ? Tap(n[0], n[1]) : "usage: tap X Y\n";
                case "drag":
                    return n.Length == 4 && !float.IsNaN(n[0] + n[1] + n[2] + n[3]) ? Drag(n[0], n[1], n[2], n[3]) : "usage: drag X1 Y1 X2 Y2\n";
                case "wait":
                    return int.TryParse(rest, out number) && number > 0 ? Wait(number) : "usage: wait N\n";
                default:
                    return "commands: click N|TEXT, type N TEXT, tap X Y, drag X1 Y1 X2 Y2, wait N, quit\n";
            }
        }
    }
}
