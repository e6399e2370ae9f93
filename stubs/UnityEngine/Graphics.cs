// A stand-in for the Unity engine, written for this project: attributes of the editor, rotations, curves,
// materials, render textures, GL's immediate calls, rays and box colliders. Nothing is rendered: GL's quads
// are put on the host's text screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Host;

namespace UnityEngine
{
    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z + w * w); } }

        public static implicit operator Vector3(Vector4 v) { return new Vector3(v.x, v.y, v.z); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                                  a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion Axis(float degrees, float ax, float ay, float az)
        {
            var half = degrees * Math.PI / 360;
            var s = (float)Math.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
        }

        // About z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        // The rotation whose z axis points along forward and y axis towards upwards.
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var f = forward / Math.Max(1e-6f, forward.magnitude);
            var r = Cross(upwards, f);
            r = r / Math.Max(1e-6f, r.magnitude);
            var u = Cross(f, r);
            float trace = r.x + u.y + f.z;
            if (trace > 0)
            {
                var s = (float)Math.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                var s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                var s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            var t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    // Hermite curves through the keys; before the first key and after the last, the end values hold.
    public class AnimationCurve
    {
        private Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _keys = keys.OrderBy(k => k.time).ToArray();
        }

        public Keyframe[] keys { get { return (Keyframe[])_keys.Clone(); } set { _keys = value.OrderBy(k => k.time).ToArray(); } }
        public int length { get { return _keys.Length; } }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (_keys.Length == 0) return 0;
            if (time <= _keys[0].time) return _keys[0].value;
            if (time >= _keys[_keys.Length - 1].time) return _keys[_keys.Length - 1].value;
            int i = 0;
            while (time > _keys[i + 1].time) i++;
            Keyframe a = _keys[i], b = _keys[i + 1];
            var dt = b.time - a.time;
            var t = (time - a.time) / dt;
            float t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt
                   + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }

    public sealed class Font : Object
    {
    }

    public class Material : Object
    {
        internal static Material Active;

        /// <summary>
        /// In this stub the contents only become the material's name; Unity's constructor of this
        /// form takes shader source.
        /// </summary>
        public Material(string contents)
        {
            name = contents;
        }

        public Texture mainTexture { get; set; }

        /// <summary>
        /// Here it always returns true and only records this material for GL.End, whereas Unity
        /// sets up the pass for rendering.
        /// </summary>
        public bool SetPass(int pass)
        {
            Active = this;
            return true;
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }

        public new int width { get { return base.width; } set { base.width = value; } }
        public new int height { get { return base.height; } set { base.height = value; } }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
    }

    public static class GL
    {
        public const int QUADS = 7;
        private static readonly List<Vector3> Vertices = new List<Vector3>();
        private static readonly List<Vector2> TexCoords = new List<Vector2>();
        private static UnityEngine.Color _color = UnityEngine.Color.white;

        /// <summary>
        /// PushMatrix, PopMatrix and Clear do nothing in this stub; Unity saves and restores the GL
        /// matrices and clears the render target.
        /// </summary>
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Color(UnityEngine.Color c) { _color = c; }
        public static void TexCoord2(float x, float y) { TexCoords.Add(new Vector2(x, y)); }

        /// <summary>
        /// The mode is ignored: GL.End always groups the vertices in fours as quads, while Unity
        /// also draws lines and triangles by the mode.
        /// </summary>
        public static void Begin(int mode)
        {
            Vertices.Clear();
            TexCoords.Clear();
        }

        public static void Vertex3(float x, float y, float z)
        {
            Vertices.Add(new Vector3(x, y, z));
        }

        // Each four vertices make a quad, put on the screen with the material's texture and how many times it spans it.
        public static void End()
        {
            for (int i = 0; i + 3 < Vertices.Count; i += 4)
            {
                var quad = Vertices.Skip(i).Take(4).ToList();
                float minX = quad.Min(v => v.x), minY = quad.Min(v => v.y);
                var rect = new Rect(minX, minY, quad.Max(v => v.x) - minX, quad.Max(v => v.y) - minY);
                var texture = Material.Active == null || Material.Active.mainTexture == null ? null : Material.Active.mainTexture.name;
                var uv = TexCoords.Skip(i).Take(4).ToList();
                if (texture != null && uv.Count == 4)
                    texture += string.Format(System.Globalization.CultureInfo.InvariantCulture, " {0:0.###}x{1:0.###}",
                                             uv.Max(c => c.x) - uv.Min(c => c.x), uv.Max(c => c.y) - uv.Min(c => c.y));
                GUI.ShowAlpha("quad", texture, rect, _color.a);
            }
            Vertices.Clear();
            TexCoords.Clear();
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction / Math.Max(1e-6f, direction.magnitude);
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
    }

    public class Collider : Component
    {
        /// <summary>
        /// The base collider never reports a hit in this stub, whereas Unity's Collider.Raycast
        /// tests the collider's own shape.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    // An axis-aligned box about the object's position; a hit's texture coordinate is its place across the box's face.
    public sealed class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The transform's rotation and scale are ignored here, though Unity's box turns and scales
        /// with them. A hit also gets a textureCoord here, where Unity gives zero for any collider
        /// but a MeshCollider.
        /// </summary>
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            var min = transform.position + center - size / 2;
            var max = min + size;
            float near = 0, far = distance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-6f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            var point = ray.GetPoint(near);
            hitInfo = new RaycastHit
            {
                point = point,
                distance = near,
                textureCoord = new Vector2((point.x - min.x) / size.x, (point.y - min.y) / size.y)
            };
            return true;
        }
    }
}
