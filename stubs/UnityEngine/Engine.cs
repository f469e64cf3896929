// Stand-in for the Unity engine's player loop: scenes, messages, coroutines, physics and
// navigation on a fixed simulated step. Not Unity's code; the example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Simulated seconds per frame; Time.time moves only by this step.</summary>
        public const float step = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string, AsyncOperation)> pendingLoads = new List<(string, AsyncOperation)>();
        static bool loading;
        internal static int frame;
        internal static GameObject ground;

        /// <summary>Registers the code that builds a scene, as the editor's scene file would.</summary>
        public static void RegisterScene(string sceneName, Action build) { scenes[sceneName] = build; }

        /// <summary>Runs the loop for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / step));
            for (int i = 0; i < frames; i++) Step();
        }

        internal static AsyncOperation QueueLoad(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            pendingLoads.Add((sceneName, op));
            return op;
        }

        static void Load(string sceneName, AsyncOperation op)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && !g.keep) Remove(g);
            touching.Clear();
            loading = true;
            // A scene name that was never registered throws KeyNotFoundException out of Step.
            // Unity instead logs an error and loads nothing.
            try { scenes[sceneName](); }
            finally { loading = false; }
            foreach (Component c in pendingAwake.ToArray())
                if (c is Behaviour b && !b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
            pendingAwake.Clear();
            op.isDone = true;
        }

        public static void Step()
        {
            frame++;
            Time.time += step;
            Time.deltaTime = step;
            StartNew();
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            Resume(false);
            foreach (Component c in components.ToArray())
                if (c is NavMeshAgent a && a.isActiveAndEnabled) a.Move(step);
            foreach (Behaviour b in Live()) if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            // As in Unity, a behaviour made during this step gets its Start before any physics message.
            StartNew();
            // Unity runs physics and sends its trigger and collision messages before Update, on
            // its own fixed timestep, which can run several times or not at all in a frame. Here
            // physics runs once per step, after LateUpdate and the second StartNew.
            Physics.Simulate(step);
            Resume(true);
            foreach (Object o in pendingDestroy.ToArray()) Remove(o);
            pendingDestroy.Clear();
            foreach ((string n, AsyncOperation op) in pendingLoads.ToArray()) Load(n, op);
            pendingLoads.Clear();
            Input.EndFrame();
        }

        static void StartNew()
        {
            foreach (Behaviour b in Live())
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) StartCoroutine((MonoBehaviour)b, e, null);
                }
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> live = new List<Behaviour>();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) live.Add(b);
            return live;
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (loading) pendingAwake.Add(c);
            else if (c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static List<Behaviour> LiveBehaviours(GameObject g)
        {
            List<Behaviour> live = new List<Behaviour>();
            foreach (Transform t in g.transform.Walk(false))
                foreach (Component c in t.gameObject.components)
                    if (c is Behaviour b) live.Add(b);
            return live;
        }

        internal static void ActivationChanged(GameObject g, List<Behaviour> before)
        {
            if (loading) return;
            List<Behaviour> after = LiveBehaviours(g);
            foreach (Behaviour b in before)
                if (!after.Contains(b))
                {
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
                    if (b is MonoBehaviour m) StopCoroutines(m);
                }
            foreach (Behaviour b in after)
                if (!before.Contains(b))
                {
                    if (!b.awoken) Wake(b);
                    else if (b.enabled) Send(b, "OnEnable");
                }
        }

        /// <summary>Calls a message by name, private ones too; an exception is printed and the loop goes on.</summary>
        internal static object Send(Component target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == message && candidate.GetParameters().Length <= 1) { m = candidate; break; }
                methods[(type, message)] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : args.Length > 0 ? args : new object[] { Type.Missing });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + type.Name + "." + message + ": " + e.InnerException);
                return null;
            }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) Send(c, message, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName, object arg = null)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            if (routine == null)
            {
                MethodInfo m = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                routine = (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) if (c.owner == owner) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.frame = frame;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                object w = c.waitingOn;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= c.until - 0.0001f && frame > c.frame;
                else if (w is AsyncOperation op) ready = op.isDone;
                else if (w is Coroutine inner) ready = inner.done;
                else ready = frame > c.frame;
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object o)
        {
            if (o is GameObject || o is Component) pendingDestroy.Add(o);
            else o.destroyed = true;
        }

        /// <summary>
        /// Unity sends OnDisable and OnDestroy to a behaviour it destroys. This removal sends
        /// neither: it only marks the object destroyed, unlinks it and stops its coroutines.
        /// </summary>
        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Remove(child.gameObject);
                foreach (Component c in g.components.ToArray()) Remove(c);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                objects.Remove(g);
                g.destroyed = true;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                components.Remove(c);
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> copies = new List<Component>();
            GameObject copy = Copy(source, null, map, copies);
            // Unity's Instantiate copies only serialized fields, so private non-serialized fields
            // start at their initial values. Here every instance field of each copy is carried
            // over, including private ones, with references into the copied hierarchy remapped.
            foreach (Component c in copies)
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            foreach (Component c in copies) Added(c);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
        {
            // Unity names the root of an instantiated copy with "(Clone)" appended. This copy
            // keeps the source's name unchanged.
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            if (parent != null) g.transform.Attach(parent);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component k = c.CloneShallow();
                k.gameObject = g;
                if (k is Behaviour b) { b.awoken = false; b.started = false; }
                g.components.Add(k);
                map[c] = k;
                copies.Add(k);
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map, copies);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (Component c in components.ToArray())
                if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) yield return t;
        }

        internal static HashSet<(Collider, Collider)> Touching { get { return touching; } }
    }
}
