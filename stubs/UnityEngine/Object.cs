// A stand-in for the Unity engine, written for this project: the base of engine objects, assets and yields.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public static class Resources
    {
        // No assets are loaded here, so there is nothing to unload.
        public static void UnloadUnusedAssets()
        {
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
