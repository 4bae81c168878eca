// Stand-in for the Unity engine, written for this project: the world's state, the frame loop,
// Instantiate, and the host that plays the game from text commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action Resetting;

        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null) Execute(line);
        }

        public static void Execute(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg = parts.Length > 1 ? parts[1] : "";
            try
            {
                switch (parts[0])
                {
                    case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                    case "click": Click(arg); break;
                    case "tap":
                        var pos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
                        Input.SetMouse(pos, true); Frame(); Input.SetMouse(pos, false); Frame();
                        break;
                    case "key":
                        if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.WriteLine("unknown key: " + arg); break; }
                        Input.PressKey(key); Frame();
                        break;
                    case "type":
                        var field = Active().Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null && f.name == arg);
                        if (field == null) Console.WriteLine("no input field: " + arg);
                        else field.text = parts.Length > 2 ? parts[2] : "";
                        break;
                    case "look": Look(); break;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        }

        static IEnumerable<GameObject> Active() => World.All().Where(g => g.activeInHierarchy);

        static bool Pressable(Button b)
        {
            if (!b.interactable || !b.enabled) return false;
            for (var t = b.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => !g.interactable)) return false;
            return true;
        }

        static void Click(string name)
        {
            var button = Active().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && Pressable(b));
            if (button == null) Console.WriteLine("nothing pressed: " + name);
            else button.onClick.Invoke();
        }

        static void Look()
        {
            foreach (var g in Active())
            {
                foreach (var c in g.components)
                    if (c is Text t) Console.WriteLine(g.name + ": " + t.text);
                    else if (c is TextMesh m) Console.WriteLine(g.name + ": " + m.text);
                    else if (c is InputField f) Console.WriteLine(g.name + ": " + f.text);
                var b = g.GetComponent<Button>();
                if (b != null) Console.WriteLine("[" + g.name + "]" + (Pressable(b) ? "" : " (off)"));
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame() => World.Frame();

        public static void Reset()
        {
            foreach (var g in World.All().ToList())
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            World.roots.Clear();
            World.coroutines.Clear();
            World.invokes.Clear();
            World.animators.Clear();
            World.destroys.Clear();
            World.touching.Clear();
            Resources.registry.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.data = null;
            Application.platform = RuntimePlatform.Android;
            Resetting?.Invoke();
        }
    }

    internal static class World
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool inFrame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Every object, roots in creation order, each followed by its children.
        internal static IEnumerable<GameObject> All() => roots.ToList().SelectMany(Tree);
        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        // The components of type T on the objects that are active in the hierarchy.
        internal static List<T> Active<T>() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        static IEnumerable<T> Live<T>() where T : Behaviour => Active<T>().Where(b => b.enabledFlag).ToList();

        internal static void Attach(Transform t, Transform parent)
        {
            if (ReferenceEquals(t._parent, parent)) return;
            if (t._parent == null) roots.Remove(t.gameObject); else t._parent.children.Remove(t);
            t._parent = parent;
            if (parent == null) roots.Add(t.gameObject); else parent.children.Add(t);
        }

        // Lifecycle methods are looked up by name on the most derived class that declares them.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static object Call(object target, MethodInfo m, object arg = null)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return null;
            }
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            var m = FindMethod(c.GetType(), name);
            if (m != null) Call(c, m, arg);
        }

        internal static void Enable(Behaviour b)
        {
            Call(b, "OnEnable");
            b.Enabled();
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabledFlag && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy || g.destroyed) return;
            foreach (var c in g.components.ToList()) Wake(c);
            foreach (var child in g.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList())
            {
                if (b.enabledFlag && b.awoken) Call(b, "OnDisable");
                if (b is MonoBehaviour mb) StopCoroutines(c => c.owner == mb);
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines.Where(c => match(c))) c.done = true;
            coroutines.RemoveAll(match);
        }

        // Runs a coroutine to its next yield; a finished one resumes those that waited on it at once.
        static void Step(Coroutine c)
        {
            while (true)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
                if (c.done) return;
                if (!more)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    foreach (var w in coroutines.Where(w => w.wait == c).ToList())
                        if (!w.done) { w.wait = null; Step(w); }
                    return;
                }
                var y = c.routine.Current;
                if (y is Coroutine inner && inner.done) continue;
                c.wait = y;
                c.frame = inFrame ? Time.frameCount : Time.frameCount - 1;
                c.until = y is WaitForSeconds s ? Time.time + s.seconds : y is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            const double eps = 1e-5;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time + eps >= c.until;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup + eps >= c.until;
                case Coroutine inner: return inner.done;
                // Any other yielded value, including a CustomYieldInstruction such as WaitUntil,
                // waits just one frame here, while Unity keeps such an instruction waiting as long
                // as its keepWaiting is true.
                default: return true;
            }
        }

        internal static void Frame()
        {
            inFrame = true;
            Triggers();
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
                if (b.enabledFlag && b.gameObject.activeInHierarchy && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, just before Update, whereas Unity runs
            // it on its fixed timestep, zero or more times in a frame.
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var b in Live<MonoBehaviour>().Where(b => b.started && FindMethod(b.GetType(), name) != null))
                    if (b.enabledFlag && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, name);
            foreach (var i in invokes.ToList())
            {
                if (!i.owner) { invokes.Remove(i); continue; }
                if (Time.time + 1e-5 < i.at || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                var m = FindMethod(i.owner.GetType(), i.method);
                if (m != null) Call(i.owner, m);
            }
            foreach (var c in coroutines.ToList())
                if (!c.done && c.frame < Time.frameCount && Ready(c)) Step(c);
            foreach (var a in animators.ToList()) a.Advance();
            while (destroys.Any(d => d.at <= Time.time + 1e-5))
            {
                var due = destroys.Where(d => d.at <= Time.time + 1e-5).ToList();
                destroys.RemoveAll(d => due.Contains(d));
                foreach (var d in due) Kill(d.obj);
            }
            Time.Advance();
            Input.EndFrame();
            inFrame = false;
        }

        /// <summary>
        /// Only OnTriggerEnter is sent, at the start of the frame before Start and Update, and no
        /// Rigidbody is needed; Unity also sends OnTriggerStay and OnTriggerExit, and only when one
        /// of the pair has a Rigidbody.
        /// </summary>
        static void Triggers()
        {
            var colliders = Active<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.Reaches(b.transform.position, b.Radius)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList())
            {
                foreach (var m in a.GetComponents<MonoBehaviour>()) Call(m, "OnTriggerEnter", b);
                foreach (var m in b.GetComponents<MonoBehaviour>()) Call(m, "OnTriggerEnter", a);
            }
            touching = now;
        }

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                foreach (var x in Tree(g).ToList())
                    foreach (var c in x.components.ToList())
                    {
                        if (c is Behaviour b && b.awoken) Call(b, "OnDestroy");
                        if (c is MonoBehaviour mb) invokes.RemoveAll(i => i.owner == mb);
                        c.destroyed = true;
                        x.destroyed = true;
                    }
                if (g.transform._parent == null) roots.Remove(g); else g.transform._parent.children.Remove(g.transform);
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabledFlag && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(x => x.owner == mb);
                    Call(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // Instantiate: a deep copy whose references into the original's hierarchy point into the copy.
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) Attach(copy.transform, parent);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                // The rotation is set as local rotation, so under a rotated parent the copy is
                // turned by the parent too, while Unity's Instantiate treats both position and
                // rotation as world values.
                copy.transform.localRotation = rotation;
            }
            Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.CopyFrom(source.transform);
            foreach (var c in source.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children)
                Attach(CopyTree(child.gameObject, map).transform, g.transform);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Map(f.GetValue(from), map));
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEvent e: return e.Copy(x => Map(x, map));
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i), map), i);
                    return array;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Map(x, map));
                    return list;
                // Other values are assigned as they are, so a plain class instance or a
                // dictionary, such as an Animator's states, is shared by original and copy;
                // Unity's serializer gives the copy its own instance of a serializable class and
                // copies no dictionary.
                default: return v;
            }
        }
    }
}
