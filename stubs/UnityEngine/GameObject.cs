// A stand-in for the Unity engine, written for this project: game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Host;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal readonly bool IsPrefab;
        private bool _active = true;

        public GameObject(string name, params Type[] components) : this(name, false, components)
        {
        }

        // A prefab stands out of the scene: its components do not wake, and copies of it are made with Instantiate.
        internal GameObject(string name, bool prefab, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            IsPrefab = prefab;
            if (!prefab) Engine.Register(this);
            AddComponent(typeof(Transform));
            foreach (var type in components) AddComponent(type);
        }

        public string tag { get; set; }
        public Transform transform { get { return GetComponent<Transform>(); } }
        public GUIText guiText { get { return GetComponent<GUIText>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy
        {
            get { return _active && (transform == null || transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only this object's own enabled behaviours get OnEnable or OnDisable here, and nothing is
        /// woken. Unity also sends these to the behaviours of children that are active in
        /// themselves, and on activation it runs Awake for components that were never woken.
        /// </summary>
        public void SetActive(bool value)
        {
            if (_active == value) return;
            _active = value;
            foreach (var c in Components.ToArray())
            {
                var behaviour = c as Behaviour;
                if (behaviour != null && behaviour.enabled) Engine.Send(c, value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.Type) == null) AddComponent(require.Type);
            var component = (Component)Activator.CreateInstance(type, true);
            Engine.FillSerialized(component);
            component.gameObject = this;
            component.name = name;
            Components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
                if (type.IsInstanceOfType(c) && !c.Destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var c in Components)
                if (c is T && !c.Destroyed) list.Add((T)c);
            return list.ToArray();
        }

        // Calls the method of that name on every behaviour of the object, public or not.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.SendToObject(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Engine.Error("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        // The object, then its parents up to the root.
        public void SendMessageUpwards(string methodName, SendMessageOptions options)
        {
            var received = false;
            for (var t = transform; t != null; t = t.parent)
                received |= Engine.SendToObject(t.gameObject, methodName, null);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.Error("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public GUIText guiText { get { return gameObject.guiText; } }
        public Camera camera { get { return gameObject.camera; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }

        // This object's components of the type, then its children's, of active objects only.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var list = new List<T>(gameObject.activeInHierarchy ? GetComponents<T>() : new T[0]);
            foreach (var child in transform.Children) list.AddRange(child.GetComponentsInChildren<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            gameObject.SendMessage(methodName, value, options);
        }
    }

    // Position only: no rotation or scale. A child keeps its place relative to its parent.
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return Children.Count; } }

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public void SetParent(Transform value)
        {
            var world = position;
            if (_parent != null) _parent.Children.Remove(this);
            _parent = value;
            if (value != null) value.Children.Add(this);
            position = world;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy && Engine.Awakened(this)) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy && !Destroyed; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        internal object Waiting;
        internal float WakeTime;
        internal int SteppedFrame;
        internal bool Finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private bool _useGUILayout = true;

        // Without it, OnGUI gets no Layout event.
        public bool useGUILayout { get { return _useGUILayout; } set { _useGUILayout = value; } }

        /// <summary>
        /// None of the StartCoroutine overloads here checks whether the object is active. Unity
        /// refuses to start a coroutine on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Engine.FindMessage(GetType(), methodName, value == null ? 0 : 1);
            var routine = (IEnumerator)method.Invoke(this, value == null ? new object[0] : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, c => c.MethodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutines(this, c => c.Routine == routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this, c => true);
        }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; }
        public Vector2 pixelOffset { get; set; }
    }
}
