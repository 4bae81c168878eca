// Stand-in for the Unity engine, written for this project: objects, the hierarchy, components,
// behaviours with their lifecycle, coroutines and invokes. The frame loop lives in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => World.Clone(original, null, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => World.Clone(original, parent, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => World.Clone(original, null, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) World.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => World.Active<T>().ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            this.components.Add(transform);
            World.roots.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
                if (value) World.Activate(this); else World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return SwapTransform(type);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) World.Wake(c);
            return c;
        }

        // Adding a RectTransform replaces the plain Transform, keeping its place and values.
        Component SwapTransform(Type type)
        {
            var old = transform;
            if (old.GetType() == type) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.gameObject = this;
            t.CopyFrom(old);
            t.children.AddRange(old.children);
            foreach (var c in t.children) c._parent = t;
            t._parent = old._parent;
            if (t._parent != null) t._parent.children[t._parent.children.IndexOf(old)] = t;
            components[0] = transform = t;
            old.destroyed = true;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
            {
                var m = World.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                received = true;
                World.Call(c, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localEuler;

        internal void CopyFrom(Transform o)
        {
            localPosition = o.localPosition; localScale = o.localScale;
            _localRotation = o._localRotation; _localEuler = o._localEuler;
            if (this is RectTransform r && o is RectTransform q) r.anchoredPosition = q.anchoredPosition;
        }

        public Vector3 position
        {
            // Parent scale is ignored as well. A child at localPosition (1, 0, 0) under a parent
            // at the origin with localScale 2 has position (1, 0, 0) here, where Unity gives (2,
            // 0, 0).
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }
        // Rotations are stored only; they take no part in the positions.
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        /// <summary>
        /// The getter returns the last angles set through this property, not angles read back from
        /// the rotation, so it goes stale once localRotation is assigned. Unity derives
        /// localEulerAngles from the rotation.
        /// </summary>
        public Vector3 localEulerAngles { get => _localEuler; set { _localEuler = value; _localRotation = Quaternion.Euler(value); } }

        public Transform parent { get => _parent; set => SetParent(value); }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            var world = position;
            World.Attach(this, parent);
            if (worldPositionStays) position = world;
            if (was != go.activeInHierarchy)
                if (was) World.Deactivate(go); else World.Activate(go);
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, started;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (awoken && gameObject.activeInHierarchy)
                    if (value) World.Enable(this); else World.Call(this, "OnDisable");
            }
        }
        internal virtual void Enabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = World.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return World.StartCoroutine(this, (IEnumerator)World.Call(this, m, value), methodName);
        }
        public void StopCoroutine(string methodName) => World.StopCoroutines(c => c.owner == this && c.method == methodName);
        public void StopCoroutine(Coroutine routine) => World.StopCoroutines(c => c == routine);
        public void StopAllCoroutines() => World.StopCoroutines(c => c.owner == this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => World.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
