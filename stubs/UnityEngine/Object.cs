// A stand-in for the Unity engine, written for this project: the base of engine objects, assets and yields.
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSave = 4,
        NotEditable = 8,
        HideAndDontSave = 13
    }

    public class Object
    {
        private static int _lastId;
        private readonly int _id = ++_lastId;
        internal bool Destroyed;

        public int GetInstanceID()
        {
            return _id;
        }

        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // A destroyed object, like a missing one, counts as false and equals null.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (!a && !b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        // Destroyed at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj) Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) Engine.DestroyNow(obj);
        }

        // A copy of the object, its children and its components' serialized fields; references within it point at the copy.
        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Find(type);
        }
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

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Resources
    {
        // No assets are loaded here, so there is nothing to unload.
        public static void UnloadUnusedAssets()
        {
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Blank unless its pixels are set; nothing is drawn from them.
    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public void SetPixels(Color[] colors)
        {
            _pixels = (Color[])colors.Clone();
        }

        public void Apply()
        {
        }

        // Coordinates wrap around, as in Unity's default repeat mode.
        public Color GetPixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            x = (x % width + width) % width;
            y = (y % height + height) % height;
            return _pixels[y * width + x];
        }
    }
}
