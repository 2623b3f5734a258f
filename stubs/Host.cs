// Stand-in for the part of the Unity engine that its editor and player loop play: prefabs, the
// inspector's fields, the scene's objects and their life cycle, frames, coroutines, Invoke,
// destroying and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's player loop, with all of its state held in static lists. Step advances
    /// time by one frame. In that frame it wakes and starts behaviours, calls Update, moves
    /// rigidbodies, and then runs the due Invokes, coroutines and destroys. Clone copies an object
    /// tree by reflection over its serialized fields. Sync keeps each behaviour's Awake, OnEnable
    /// and OnDisable calls in line with its object. Reset clears all of this before each scenario.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        internal static double now;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>Frames of .02 s add up with rounding errors; what is due within this is due.</summary>
        const double Slack = 1e-5;
        static bool loaded;
        static int frame;

        /// <summary>An object outside the scene, as a prefab asset is: it never wakes or updates.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>Sets a serialized field, private ones too, as the inspector does.</summary>
        public static void Set(Object target, string field, object value) =>
            Fields(target.GetType()).First(f => f.Name == field).SetValue(target, value);

        /// <summary>An empty scene at time 0, time scale 1, no input held.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            destroys.Clear();
            Input.Reset();
            (now, frame, loaded, Time.timeScale) = (0, 0, false, 1);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / .02f); i > 0; i--) Step();
        }

        /// <summary>
        /// One frame: the scene wakes on the first; then Start what is due, Update, the rigidbodies,
        /// due Invokes, coroutines and destroys.
        /// </summary>
        public static void Step(float seconds = .02f)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            (Input.down, Input.pressed) = (Input.pressed, new HashSet<object>());
            var behaviours = Scene<MonoBehaviour>(true);
            if (!loaded)
            {
                loaded = true;
                behaviours.ForEach(Sync);
            }
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
            }
            foreach (var b in behaviours.Where(b => b.live && b.started)) Call(b, "Update");
            // Bodies move once per frame, after Update, by velocity times deltaTime. Unity instead
            // moves them in fixed physics steps that do not follow the frame rate.
            foreach (var body in Scene<Rigidbody2D>()) body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            foreach (var invoke in invokes.Where(i => i.at <= now + Slack).ToList())
                if (invokes.Remove(invoke) && invoke.target) Call(invoke.target, invoke.method);
            foreach (var routine in routines.Where(r => r.frame < frame && r.wakeAt <= now + Slack).ToList())
                if (routines.Contains(routine)) Advance(routine);
            foreach (var destroy in destroys.Where(d => d.at <= now + Slack).ToList())
            {
                destroys.Remove(destroy);
                Kill(destroy.target);
            }
        }

        /// <summary>The components of the scene's active objects, or of all its objects.</summary>
        internal static List<T> Scene<T>(bool inactiveToo = false) =>
            objects.Where(g => g.inScene && (inactiveToo || g.activeInHierarchy)).SelectMany(g => g.components.OfType<T>()).ToList();

        internal static T Attach<T>(GameObject gameObject, T component) where T : Component
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            return component;
        }

        /// <summary>Null serialized class and list fields get new instances, as Unity fills them.</summary>
        internal static T Add<T>(GameObject gameObject) where T : Component
        {
            var component = Attach(gameObject, (T)Activator.CreateInstance(typeof(T), true));
            foreach (var f in Fields(typeof(T)).Where(f => Serialized(f) && f.GetValue(component) == null))
                if (f.FieldType != typeof(string) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(component, Activator.CreateInstance(f.FieldType, true));
            Sync(component);
            return component;
        }

        /// <summary>Brings a component's life cycle in line with its object: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(Component component)
        {
            // Before the first Step the scene is not loaded, so Instantiate leaves Awake and
            // OnEnable for that Step. Unity's Instantiate calls Awake at once on an active object.
            if (!loaded || component is not MonoBehaviour b || b.destroyed || !b.gameObject.inScene) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.live == (active && b.enabled)) return;
            b.live = !b.live;
            Call(b, b.live ? "OnEnable" : "OnDisable");
            if (!active) routines.RemoveAll(r => r.owner == b);
        }

        internal static void SyncTree(Transform t)
        {
            foreach (var c in t.gameObject.components.ToList()) Sync(c);
            foreach (var child in t.children.ToList()) SyncTree(child);
        }

        /// <summary>Calls a method by name whatever its access, the most derived declaration.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(Members).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            // An exception thrown by Awake, Update or another message reaches the caller and stops
            // the frame. Unity instead logs it and goes on with the other scripts.
            return method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs to its end before its caller goes on.</summary>
        static void Advance(Coroutine routine)
        {
            routine.frame = frame;
            while (routine.stack.Count > 0)
            {
                var top = routine.stack.Peek();
                if (!top.MoveNext()) routine.stack.Pop();
                else if (top.Current is IEnumerator inner) routine.stack.Push(inner);
                else
                {
                    routine.wakeAt = now + ((top.Current as WaitForSeconds)?.seconds ?? 0);
                    return;
                }
            }
            routines.Remove(routine);
        }

        /// <summary>Destroys children first, then the object's own components.</summary>
        static void Kill(Object target)
        {
            if (!target) return;
            if (target is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
                foreach (var c in g.components.ToList()) Kill(c);
                g.transform.Join(null);
                objects.Remove(g);
            }
            else if (target is MonoBehaviour b)
            {
                if (b.live) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
                routines.RemoveAll(r => r.owner == b);
                invokes.RemoveAll(i => i.target == b);
            }
            target.destroyed = true;
            (target as Component)?.gameObject.components.Remove((Component)target);
        }

        /// <summary>
        /// Copies as Unity's serializer does: new instances, then every serialized field, with
        /// references inside the copied hierarchy pointing at their copies. Wakes the copy in the scene.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position = null, Quaternion? rotation = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? (original as Component).gameObject, map);
            root.name += "(Clone)";
            foreach (var (from, to) in map.Where(p => p.Key is Component))
                foreach (var f in Fields(from.GetType()).Where(Serialized))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            root.transform.Join(parent);
            if (position != null) root.transform.position = position.Value;
            if (rotation != null) root.transform.rotation = rotation.Value;
            SyncTree(root.transform);
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Skip(1))
                map[c] = Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in original.transform.children)
                Copy(child.gameObject, map).transform.Join(copy.transform);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.GetValueOrDefault(o, o);
            if (value == null || value.GetType().IsValueType || value is string) return value;
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            var instance = RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (var f in Fields(value.GetType()).Where(Serialized))
                f.SetValue(instance, CopyValue(f.GetValue(value), map));
            return instance;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(Members)) yield return f;
        }

        static bool Serialized(FieldInfo f) =>
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.FieldType.IsValueType || f.FieldType.IsDefined(typeof(SerializableAttribute), false) || typeof(Object).IsAssignableFrom(f.FieldType));
    }
}
