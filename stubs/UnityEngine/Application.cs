// A stand-in for the Unity engine, written for this project: time, screen, input and level loading,
// served by the host's player loop (Host/Engine.cs).
using UnityEngine.Host;

namespace UnityEngine
{
    public static class Time
    {
        public const float FixedStep = 1f / 30f;

        public static float time { get; internal set; }
        /// <summary>
        /// Always 1/30 s in this stub, while Unity reports the measured frame time.
        /// </summary>
        public static float deltaTime { get { return FixedStep; } }
        public static float realtimeSinceStartup { get { return time; } }
        public static int frameCount { get; internal set; }
        public static int renderedFrameCount { get { return frameCount; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800×600 here; Unity reports the real window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly string Level;

        internal AsyncOperation(string level)
        {
            Level = level;
            allowSceneActivation = true;
        }

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        // The level is switched at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.PendingScene = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation(name);
            Engine.Loading.Add(operation);
            return operation;
        }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    // Screen coordinates here, as in Unity, start at the bottom left.
    public static class Input
    {
        internal static Touch[] Touches = new Touch[0];
        internal static bool MouseUp;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])Touches.Clone(); } }

        public static bool GetMouseButtonUp(int button)
        {
            // Only the left button (0) ever reports a release here; Unity also tracks the other
            // buttons.
            return button == 0 && MouseUp;
        }
    }
}
