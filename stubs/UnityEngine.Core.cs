// Plain stand-in for UnityEngine (the Unity engine), part 1 of 3: objects, components, transforms
// and the frame loop that the example host runs. Not the engine: only what src/ and the host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // Unity's null rule: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, copies);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in copies)
            {
                if (pair.Key is Component source && source is not Transform) CopyFields(source, (Component)pair.Value, copies);
            }
            Engine.Wake(copy);
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name, parent) { tag = original.tag, active = original.activeSelf };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => c is not Transform))
            {
                var made = (Component)Activator.CreateInstance(component.GetType());
                made.gameObject = copy;
                copy.components.Add(made);
                copies[component] = made;
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        // Copies the serialized state; references into the copied hierarchy point at the copies.
        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> copies)
        {
            // Every instance field up to Component is copied, private and non-serialized ones too.
            // Unity's Instantiate copies only serialized fields and leaves the rest at their
            // initial values.
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(source);
                    if (value is Object o && copies.TryGetValue(o, out Object copy)) value = copy;
                    field.SetValue(target, value);
                }
            }
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable is called on the new instance here, unlike Unity, which calls them.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool active = true;
        public string tag = "Untagged";

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        // A root object belongs to the active scene; a child, to its parent's.
        public GameObject(string name = "GameObject", Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this, parentTransform = parent };
            components.Add(transform);
            if (parent is null) Engine.roots.Add(this);
            else parent.children.Add(transform);
        }

        // A prefab belongs to no scene: no messages reach it and Find doesn't see it.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            Engine.roots.Remove(prefab);
            return prefab;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Deactivating calls no OnDisable and activating no OnEnable here, unlike Unity, which
        /// calls both.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake(this);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined just matches nothing here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.Objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent => parentTransform;

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Transform GetChild(int index) => children[index];
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    /// <summary>
    /// The engine's loop, run by the host: one call of Frame is one frame.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static bool building;
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>Every object of the loaded scenes, parents before children.</summary>
        public static IEnumerable<GameObject> Objects() => roots.ToArray().SelectMany(Tree);

        private static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)).Prepend(g);

        private static bool InScene(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent is not null) t = t.parent;
            return roots.Contains(t.gameObject);
        }

        public static void Reset()
        {
            building = false;
            foreach (GameObject g in roots.ToArray()) Kill(g);
            destroys.Clear();
            routines.Clear();
            PlayerPrefs.ints.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Input.touches.Clear();
            Input.clickDown = Input.clickUp = Input.mouseHeld = false;
            Input.mouseX = 0;
            Input.mousePosition = Vector3.zero;
            Application.platform = RuntimePlatform.LinuxPlayer;
            SceneManagement.SceneManager.Reset();
        }

        /// <summary>
        /// Start for new behaviours, FixedUpdate, the host's input, Update, coroutines, LateUpdate,
        /// then destroys and a requested scene load.
        /// </summary>
        public static void Frame(Action input = null)
        {
            Time.frameCount++;
            // Every frame advances exactly 0.02 seconds times timeScale, and FixedUpdate runs
            // exactly once per frame. In Unity, frame time is measured and FixedUpdate can run
            // zero or more times a frame.
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            List<Behaviour> live = Objects().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (Behaviour b in live.Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            float deltaTime = Time.deltaTime;
            Time.deltaTime = 0.02f;
            Run(live, "FixedUpdate");
            Time.deltaTime = deltaTime;
            Catch(input);
            Run(live, "Update");
            foreach (Routine r in routines.ToArray())
            {
                // A coroutine whose object is inactive is paused and resumes when the object is
                // activated again, unlike Unity, which stops the coroutines of a deactivated
                // object.
                if (!r.owner) routines.Remove(r);
                else if (r.owner.gameObject.activeInHierarchy && r.frame < Time.frameCount && Time.time >= r.until - 1e-4f) Step(r);
            }
            Run(live, "LateUpdate");
            foreach (var d in destroys.ToArray())
            {
                if (Time.time < d.time - 1e-4f) continue;
                destroys.Remove(d);
                Kill(d.obj);
            }
            SceneManagement.SceneManager.EndFrame();
            Input.EndFrame();
        }

        /// <summary>Sends a message to every behaviour of the object that has the method.</summary>
        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (Behaviour b in target.components.OfType<Behaviour>().ToArray()) Call(b, message, args);
        }

        private static void Run(List<Behaviour> live, string message)
        {
            foreach (Behaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled) Call(b, message);
            }
        }

        private static void Call(Behaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null) Catch(() => method.Invoke(b, args));
        }

        // As in Unity, an exception from a script is printed and the frame goes on.
        private static void Catch(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        private static void Step(Routine r)
        {
            bool more = false;
            Catch(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = Time.frameCount;
            r.until = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>Awake for behaviours of an active object of the loaded scenes, once each.</summary>
        internal static void Wake(GameObject g)
        {
            // Only Awake is sent, and OnEnable never follows it here, unlike Unity, which calls
            // OnEnable after Awake.
            if (building || !g.activeInHierarchy || !InScene(g)) return;
            foreach (Behaviour b in g.components.OfType<Behaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Kill(Object o)
        {
            if (o.destroyed) return;
            // No OnDisable or OnDestroy message is sent on destruction here, unlike Unity, which
            // sends OnDestroy to each destroyed behaviour.
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                if (g.transform.parent is null) roots.Remove(g);
                else g.transform.parent.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }
    }
}
