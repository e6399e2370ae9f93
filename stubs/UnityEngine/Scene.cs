// A stand-in for the Unity engine, written for this project: attributes, sprites, 2D trigger circles and the
// orthographic camera. Nothing is drawn: the host's text screen lists the camera and the enabled sprites.
using System;
using UnityEngine.Host;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type Type;

        public RequireComponent(Type requiredComponent)
        {
            Type = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Color _color = Color.white;

        public Color color { get { return _color; } set { _color = value; } }
    }

    public class Collider2D : Behaviour
    {
    }

    // Touching circles send OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D to both objects (Host/Engine.cs).
    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 center;

        internal bool Touches(CircleCollider2D other)
        {
            var a = transform.position + (Vector3)center;
            var b = other.transform.position + (Vector3)other.center;
            return Vector3.Distance(new Vector3(a.x, a.y), new Vector3(b.x, b.y)) < radius + other.radius;
        }
    }

    // Orthographic: orthographicSize is half the height of the view, in world units; the view is centred on the camera.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main
        {
            get { return Engine.FindAll<Camera>().Find(c => c.isActiveAndEnabled && c.tag == "MainCamera"); }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        // The camera looks along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = ScreenToWorldPoint(position);
            return new Ray(new Vector3(p.x, p.y, transform.position.z), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / (2 * HalfWidth) + 0.5f, (position.y - p.y) / (2 * orthographicSize) + 0.5f, position.z - p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2 * HalfWidth, p.y + (position.y - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }
    }
}
