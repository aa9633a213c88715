// Stand-in for the Unity engine, which is the host and is not rebuilt here: the scene's objects and
// components, and the frame that starts, updates and destroys them in the engine's order. It holds
// only what the game's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (object)a == b : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Only a GameObject original works in this stub, since a component original casts to null;
        /// Unity copies the component's object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = source.Clone(null);
            copy.name = source.name + " (Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(source.activeSelf);
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.doomed.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivation sends no OnDisable here, unlike Unity; it only drops coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Activate();
            else if (was && !activeInHierarchy)
                Engine.StopRoutines();
        }

        // Awake the first time, then OnEnable, for each script reached by the activation.
        void Activate()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                b.Wake();
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf)
                    child.gameObject.Activate();
        }

        // The copy's root starts inactive, so that its scripts wake only once it is whole.
        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = parent && activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component c in components)
                copy.components.Add(c.Copy(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is Behaviour b && activeInHierarchy)
                b.Wake();
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// A method no script has is passed over silently here; Unity by default logs an error when
        /// the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag no object uses gives null here, unlike Unity, which throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal Component Copy(GameObject owner)
        {
            // MemberwiseClone shares the original's lists and other reference fields, and keeps
            // references that point into the original hierarchy. Unity's Instantiate copies
            // serialized fields and points such references at the copies.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is Behaviour b)
                b.awoken = b.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => on;
            // Disabling sends no OnDisable here, unlike Unity.
            set
            {
                bool was = on;
                on = value;
                if (value && !was && gameObject.activeInHierarchy)
                    Engine.Send(this, "OnEnable");
            }
        }

        internal bool Live => this && on && gameObject.activeInHierarchy;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (on)
                Engine.Send(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Returns nothing here. On an inactive object it still runs the routine to its first yield
        /// and then drops it, where Unity refuses to start it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Advance(this, routine);
    }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (up != value)
                {
                    up?.children.Remove(this);
                    value?.children.Add(this);
                    up = value;
                }
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => up ? up.position + up.rotation * localPosition : localPosition;
            set => localPosition = up ? Quaternion.Inverse(up.rotation) * (value - up.position) : value;
        }

        public Quaternion rotation
        {
            get => up ? up.rotation * localRotation : localRotation;
            set => localRotation = up ? Quaternion.Inverse(up.rotation) * value : value;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The engine's own part: runs frames over the scene, and clears it.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object target, float at)> doomed = new List<(Object, float)>();
        static readonly List<(Behaviour owner, IEnumerator routine, float at, int frame)> routines = new List<(Behaviour, IEnumerator, float, int)>();
        static int frame;

        /// <summary>Advances the game by the given number of frames of dt seconds each.</summary>
        public static void Step(float dt, int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.deltaTime = dt * Time.timeScale;
                Time.time += Time.deltaTime;
                frame++;
                foreach (Behaviour b in Behaviours())
                    if (b.Live && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
                SendToStarted("Update");
                foreach (var r in routines.ToList())
                    if (r.frame < frame && Time.time >= r.at && routines.Remove(r))
                        Advance(r.owner, r.routine);
                SendToStarted("LateUpdate");
                foreach (var d in doomed.ToList())
                    if (Time.time >= d.at)
                    {
                        doomed.Remove(d);
                        Remove(d.target);
                    }
            }
        }

        /// <summary>Removes every object of the scene and starts the clock again.</summary>
        public static void Clear()
        {
            foreach (GameObject g in objects.ToList())
                Remove(g);
            doomed.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);

        static List<Behaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<Behaviour>().ToList();

        static void SendToStarted(string method)
        {
            foreach (Behaviour b in Behaviours())
                if (b.Live && b.started)
                    Send(b, method);
        }

        internal static void Send(Behaviour b, string method, object value = null)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        // Runs a coroutine to its next yield and keeps it until that wait is over, while its object
        // stays active.
        internal static void Advance(Behaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext() && owner.gameObject.activeInHierarchy)
                routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0), frame));
        }

        internal static void StopRoutines() => routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends no OnDisable or OnDestroy, which Unity calls on destroyed scripts.
        /// </summary>
        static void Remove(Object o)
        {
            if (!o)
                return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                    Remove(child.gameObject);
                g.transform.parent?.children.Remove(g.transform);
                foreach (Component c in g.components)
                    c.destroyed = true;
                g.transform.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
            o.destroyed = true;
            StopRoutines();
        }
    }
}
