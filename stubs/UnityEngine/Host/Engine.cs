// A stand-in for the Unity engine, written for this project: the host's side, which plays Unity's part.
// It keeps the scene list and the scene's objects, and runs the player loop on a simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Host
{
    // What the player does in one frame, in GUI coordinates (top left origin).
    public sealed class FrameInput
    {
        public EventType Mouse = EventType.Ignore;
        public Vector2 Point;
        public Vector2 Delta;
        public TouchPhase? Touch;
        public string Typed;
    }

    public static class Engine
    {
        private static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> SceneNames = new List<string>();
        internal static readonly List<AsyncOperation> Loading = new List<AsyncOperation>();
        internal static string PendingScene;
        internal static string SceneName;
        internal static int SceneIndex;

        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly HashSet<Component> Awake = new HashSet<Component>();
        private static readonly List<Component> Deferred = new List<Component>();
        private static readonly HashSet<string> Touching = new HashSet<string>();
        private static readonly HashSet<Component> Started = new HashSet<Component>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> ToDestroy = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> Messages = new Dictionary<string, MethodInfo>();
        private static int _deferring;
        private static FrameInput _lastInput;
        private static int _loadedFrame = -1;

        // Exceptions thrown by the scripts: logged and passed over, as Unity does.
        public static readonly List<string> Errors = new List<string>();

        // What the player does, one entry a frame.
        public static readonly Queue<FrameInput> Input = new Queue<FrameInput>();

        public static void AddScene(string name, Action build)
        {
            if (!Scenes.ContainsKey(name)) SceneNames.Add(name);
            Scenes[name] = build;
        }

        public static string Scene { get { return SceneName; } }

        // Something is still to come: input or what the last input did, a level loading, or a level loaded and not yet drawn.
        public static bool Busy
        {
            get { return PendingScene != null || Loading.Count > 0 || Input.Count > 0 || _lastInput != null || _loadedFrame >= Time.frameCount; }
        }

        // Starts afresh at the named scene.
        public static void Start(string scene)
        {
            foreach (var go in Objects.ToArray()) DestroyNow(go);
            Objects.Clear();
            Coroutines.Clear();
            Touching.Clear();
            Loading.Clear();
            Input.Clear();
            Errors.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            GUIUtility.hotControl = GUIUtility.keyboardControl = 0;
            UnityEngine.Input.mousePosition = new Vector3(0, Screen.height, 0);
            LoadScene(scene);
        }

        public static void RunFrame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            var input = Input.Count > 0 ? Input.Dequeue() : null;
            ApplyInput(input);

            // What a Start creates starts in the same frame, before any Update.
            List<MonoBehaviour> starting;
            while ((starting = Live<MonoBehaviour>().Where(b => !Started.Contains(b)).ToList()).Count > 0)
                foreach (var b in starting)
                {
                    Started.Add(b);
                    Send(b, "Start");
                }
            // Triggers are stepped once a frame and FixedUpdate is never sent. Unity runs physics
            // and FixedUpdate in fixed time steps, which can be zero, one or several in a frame.
            StepTriggers();
            foreach (var b in Live<MonoBehaviour>()) Send(b, "Update");
            StepCoroutines(false);
            foreach (var b in Live<MonoBehaviour>()) Send(b, "LateUpdate");

            TextScreen.Begin();
            var camera = Camera.main;
            if (camera) TextScreen.AddCamera(camera);
            foreach (var sprite in FindAll<SpriteRenderer>())
                if (sprite.enabled && sprite.gameObject.activeInHierarchy) TextScreen.AddSprite(sprite);
            RunGui(new Event { type = EventType.Layout });
            if (input != null && input.Mouse != EventType.Ignore)
                RunGui(new Event { type = input.Mouse, delta = input.Delta });
            if (input != null && input.Typed != null)
                RunGui(new Event { type = EventType.KeyDown, Typed = input.Typed });
            // As in Unity, a Layout pass comes before the Repaint too, once input may have changed what is drawn.
            if (input != null && (input.Mouse != EventType.Ignore || input.Typed != null)) RunGui(new Event { type = EventType.Layout });
            RunGui(new Event { type = EventType.Repaint });
            foreach (var text in Live<GUIText>()) TextScreen.AddText(text);
            TextScreen.End();

            StepCoroutines(true);
            // Objects handed to Destroy this frame are removed only here, after the GUI passes and
            // end-of-frame coroutines, so they still get LateUpdate and OnGUI this frame. Unity
            // removes them after the update loop and before rendering.
            foreach (var obj in ToDestroy.ToArray()) DestroyNow(obj);
            ToDestroy.Clear();
            foreach (var operation in Loading.ToArray())
            {
                operation.progress = Math.Min(0.9f, operation.progress + 0.3f);
                if (operation.progress < 0.9f || !operation.allowSceneActivation) continue;
                Loading.Remove(operation);
                LoadScene(operation.Level);
                operation.progress = 1f;
                operation.isDone = true;
            }
            if (PendingScene != null) LoadScene(PendingScene);
        }

        private static void ApplyInput(FrameInput input)
        {
            UnityEngine.Input.MouseUp = input != null && input.Mouse == EventType.MouseUp;
            if (input != null) UnityEngine.Input.mousePosition = new Vector3(input.Point.x, Screen.height - input.Point.y, 0);
            if (input == null || input.Touch == null)
            {
                UnityEngine.Input.Touches = new Touch[0];
            }
            else
            {
                var last = _lastInput != null && _lastInput.Touch != null ? _lastInput.Point : input.Point;
                UnityEngine.Input.Touches = new[]
                {
                    new Touch
                    {
                        phase = input.Touch.Value,
                        position = new Vector2(input.Point.x, Screen.height - input.Point.y),
                        deltaPosition = new Vector2(input.Point.x - last.x, last.y - input.Point.y),
                        deltaTime = Time.deltaTime
                    }
                };
            }
            _lastInput = input;
        }

        // Every event carries the pointer where the last input left it.
        private static void RunGui(Event e)
        {
            e.screenPosition = new Vector2(UnityEngine.Input.mousePosition.x, Screen.height - UnityEngine.Input.mousePosition.y);
            foreach (var b in Live<MonoBehaviour>())
            {
                if (FindMessage(b.GetType(), "OnGUI", 0) == null || (e.type == EventType.Layout && !b.useGUILayout)) continue;
                GUI.BeginPass(e);
                Send(b, "OnGUI");
                GUI.EndPass();
            }
        }

        private static List<T> Live<T>() where T : Behaviour
        {
            var list = new List<T>();
            foreach (var go in Objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.Components.ToArray())
                {
                    var b = c as T;
                    if (b != null && b.enabled && !b.Destroyed && Awake.Contains(b)) list.Add(b);
                }
            }
            return list;
        }

        private static void LoadScene(string name)
        {
            PendingScene = null;
            if (!Scenes.ContainsKey(name))
            {
                Error("Level '" + name + "' couldn't be loaded: it is not in the host's scene list");
                return;
            }
            foreach (var go in Objects.ToArray())
                if ((go.hideFlags & HideFlags.DontSave) == 0) DestroyNow(go);
            SceneName = name;
            _loadedFrame = Time.frameCount;
            SceneIndex = SceneNames.IndexOf(name);
            Batch(Scenes[name]);
            foreach (var go in Objects.ToArray())
                foreach (var c in go.Components.ToArray())
                    if (c is MonoBehaviour) Send(c, "OnLevelWasLoaded", SceneIndex);
        }

        internal static void Register(GameObject go)
        {
            Objects.Add(go);
        }

        // A scene being built, or a copy being made, wakes its components once all of it stands, as a scene file does.
        internal static void Added(Component c)
        {
            if (c.gameObject.IsPrefab) return;
            if (_deferring > 0) Deferred.Add(c);
            else Wake(c);
        }

        private static void Batch(Action action)
        {
            _deferring++;
            try
            {
                action();
            }
            finally
            {
                _deferring--;
            }
            if (_deferring > 0) return;
            var woken = Deferred.ToArray();
            Deferred.Clear();
            foreach (var c in woken) Wake(c);
        }

        // A prefab for the scene's builder: out of the scene, its components asleep.
        public static GameObject Prefab(string name, params Type[] components)
        {
            return new GameObject(name, true, components);
        }

        internal static Object Instantiate(Object original)
        {
            var copies = new Dictionary<object, object>();
            var source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = null;
            Batch(() =>
            {
                copy = Copy(source, null, copies);
                foreach (var pair in copies.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, copies);
            });
            return original is GameObject ? copy : (Object)copies[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> copies)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { tag = source.tag };
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            foreach (var c in source.Components)
                if (!(c is Transform)) copies[c] = copy.GetComponent(c.GetType()) ?? copy.AddComponent(c.GetType());
            foreach (var child in source.transform.Children) Copy(child.gameObject, copy.transform, copies);
            if (!source.activeSelf) copy.SetActive(false);
            return copy;
        }

        // Serialized fields: public or [SerializeField], not [NonSerialized]; engine objects of the copied tree are mapped.
        private static void CopyFields(object source, object target, Dictionary<object, object> copies)
        {
            for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(field)) field.SetValue(target, CopyValue(field.GetValue(source), copies));
        }

        // As Unity's serializer gives them: serialized fields that are null get instances, but for engine objects.
        internal static void FillSerialized(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (var t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(field)) continue;
                    var type = field.FieldType;
                    var value = field.GetValue(target);
                    if (value == null) field.SetValue(target, value = NewSerialized(type));
                    if (value != null && Fillable(type)) FillSerialized(value, depth + 1);
                }
        }

        private static bool Fillable(Type type)
        {
            return type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !type.IsGenericType && !type.IsArray
                   && type != typeof(string) && type.Assembly != typeof(Object).Assembly;
        }

        private static object NewSerialized(Type type)
        {
            if (type == typeof(string)) return string.Empty;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GUIContent)) return new GUIContent();
            if (type == typeof(GUIStyle)) return new GUIStyle();
            if (type == typeof(AnimationCurve)) return new AnimationCurve();
            if (Fillable(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
            return null;
        }

        internal static bool Serialized(FieldInfo field)
        {
            return (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.IsInitOnly;
        }

        private static object CopyValue(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            object mapped;
            if (value is Object) return copies.TryGetValue(value, out mapped) ? mapped : value;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), copies), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, copies));
                return copy;
            }
            // A value whose type is not marked serializable is shared with the clone here. Unity
            // does not copy such a field, so in Unity the clone keeps whatever its field
            // initializer gives.
            if (!value.GetType().IsSerializable || value.GetType().IsValueType) return value;
            var clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, copies);
            return clone;
        }

        internal static List<T> FindAll<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var go in Objects)
                foreach (var c in go.Components)
                    if (c is T && !c.Destroyed) list.Add((T)c);
            return list;
        }

        // Circles that start, keep and stop touching send their messages to both objects.
        private static void StepTriggers()
        {
            // Any two enabled, woken circles on different objects raise trigger messages here.
            // Unity sends them only when at least one collider of the pair has a Rigidbody2D.
            var circles = FindAll<CircleCollider2D>().Where(c => c.isActiveAndEnabled && Awake.Contains(c)).ToList();
            var now = new HashSet<string>();
            var pairs = new List<Tuple<CircleCollider2D, CircleCollider2D, string>>();
            for (int i = 0; i < circles.Count; i++)
                for (int j = i + 1; j < circles.Count; j++)
                {
                    CircleCollider2D a = circles[i], b = circles[j];
                    if (a.gameObject == b.gameObject) continue;
                    var key = IdOf(a) + "/" + IdOf(b);
                    var touching = a.Touches(b);
                    if (touching) now.Add(key);
                    var was = Touching.Contains(key);
                    if (touching || was) pairs.Add(Tuple.Create(a, b, touching ? (was ? "OnTriggerStay2D" : "OnTriggerEnter2D") : "OnTriggerExit2D"));
                }
            Touching.Clear();
            Touching.UnionWith(now);
            foreach (var pair in pairs)
            {
                SendToObject(pair.Item1.gameObject, pair.Item3, pair.Item2);
                SendToObject(pair.Item2.gameObject, pair.Item3, pair.Item1);
            }
        }

        private static string IdOf(object o)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o).ToString();
        }

        // To every enabled behaviour of the object that has the method: with the value where it takes one.
        internal static bool SendToObject(GameObject go, string message, object value)
        {
            var received = false;
            if (go.Destroyed) return false;
            foreach (var c in go.Components.ToArray())
            {
                var b = c as Behaviour;
                // Disabled behaviours are skipped, so neither SendMessage nor trigger messages
                // reach them. Unity delivers both to disabled MonoBehaviours as well.
                if (b == null || !b.enabled || !Awake.Contains(b)) continue;
                if (FindMessage(c.GetType(), message, 1) != null) Send(c, message, value);
                else if (FindMessage(c.GetType(), message, 0) != null) Send(c, message);
                else continue;
                received = true;
            }
            return received;
        }

        internal static void Error(string message)
        {
            Errors.Add(message);
            Console.Error.WriteLine(message);
        }

        private static void Wake(Component c)
        {
            if (c.Destroyed || !c.gameObject.activeInHierarchy) return;
            Awake.Add(c);
            Send(c, "Awake");
            var b = c as Behaviour;
            if (b != null && b.enabled) Send(c, "OnEnable");
        }

        internal static bool Awakened(Component c)
        {
            return Awake.Contains(c);
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ToDestroy.Contains(obj)) ToDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var child in go.transform.Children.ToArray()) DestroyNow(child.gameObject);
                if (go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
                foreach (var c in go.Components.ToArray()) DestroyNow(c);
                Objects.Remove(go);
                go.Destroyed = true;
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                var b = component as Behaviour;
                if (b != null && b.enabled && Awake.Contains(b)) Send(b, "OnDisable");
                if (Awake.Contains(component)) Send(component, "OnDestroy");
                component.gameObject.Components.Remove(component);
                Awake.Remove(component);
                Started.Remove(component);
                Coroutines.RemoveAll(r => r.Owner == component);
            }
            obj.Destroyed = true;
        }

        internal static Object Find(Type type)
        {
            foreach (var go in Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.Components)
                    if (type.IsInstanceOfType(c) && !c.Destroyed) return c;
            }
            return null;
        }

        // Messages are found by name, public or not, most derived first.
        internal static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            var key = type.FullName + "." + name + "/" + arguments;
            MethodInfo method;
            if (Messages.TryGetValue(key, out method)) return method;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
            Messages[key] = method;
            return method;
        }

        // Calls the message where the component has it; an exception is logged and passed over.
        internal static object Send(Component c, string name, params object[] arguments)
        {
            var method = FindMessage(c.GetType(), name, arguments.Length);
            if (method == null) return null;
            try
            {
                var result = method.Invoke(c, arguments);
                var routine = result as IEnumerator;
                if (routine != null && name == "Start") StartCoroutine((MonoBehaviour)c, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException.ToString());
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine(owner, routine, name);
            Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines.Where(c => c.Owner == owner && which(c)).ToArray())
            {
                c.Finished = true;
                Coroutines.Remove(c);
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Finished || c.SteppedFrame == Time.frameCount) continue;
                if (!c.Owner || !c.Owner.gameObject.activeInHierarchy)
                {
                    Coroutines.Remove(c);
                    continue;
                }
                var w = c.Waiting;
                // Any other yielded value, such as an int or WaitForFixedUpdate, never becomes
                // ready here, so that coroutine waits until it is stopped. Unity resumes after a
                // yielded int on the next frame, and after WaitForFixedUpdate at the next fixed
                // step.
                var ready = endOfFrame
                    ? w is WaitForEndOfFrame
                    : w == null || (w is WaitForSeconds && Time.time >= c.WakeTime - 1e-4f)
                      || (w is AsyncOperation && ((AsyncOperation)w).isDone) || (w is Coroutine && ((Coroutine)w).Finished);
                if (ready) Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            c.SteppedFrame = Time.frameCount;
            bool more;
            try
            {
                more = c.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Error(e.ToString());
                more = false;
            }
            if (!more)
            {
                c.Finished = true;
                Coroutines.Remove(c);
                return;
            }
            c.Waiting = c.Routine.Current;
            var wait = c.Waiting as WaitForSeconds;
            if (wait != null) c.WakeTime = Time.time + wait.Seconds;
        }
    }
}
