// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, with only the members that the game calls. Host.cs runs
// their life cycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string ownName;

        public virtual string name { get => ownName; set => ownName = value; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is null ? !this : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Host.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent);

        /// <summary>At the end of the frame, or that many seconds later.</summary>
        public static void Destroy(Object obj, float t = 0) => Host.destroys.Add((obj, Host.now + t));

        public static T FindObjectOfType<T>() where T : Object => Host.Scene<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Scene<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = Host.Attach(this, new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => transform.parent == null ? !prefab && !destroyed : transform.parent.gameObject.inScene;

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.SyncTree(transform);
        }

        public T AddComponent<T>() where T : Component => Host.Add<T>(this);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T found) return found;
            return default;
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>This object first, then its children depth first.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Tree(transform).Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        static IEnumerable<Transform> Tree(Transform t) => t.children.SelectMany(Tree).Prepend(t);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool on = true;

        public bool enabled
        {
            get => on;
            set { on = value; Host.Sync(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Call(this, methodName));
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Host.Call(this, methodName, value));
        public void StopCoroutine(Coroutine routine) => Host.routines.Remove(routine);

        /// <summary>Calls the method by name after that many seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.now + time));
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }

    /// <summary>Children keep their pose relative to their parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Internal here, while Unity's Transform.localPosition is a public property; game code can
        /// reach only position.
        /// </summary>
        [SerializeField] internal Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Unity lets parent be assigned directly, like SetParent; here only stub code can set it.
        /// </summary>
        public Transform parent { get; internal set; }

        public Vector3 position
        {
            // Uses parent position and rotation only. The stub has no scale, while Unity also
            // applies each parent's scale to the local position.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>Setting it turns the object around z to face that way, as in 2D.</summary>
        public Vector3 right
        {
            get => rotation * Vector3.right;
            set => rotation = Quaternion.Euler(0, 0, System.MathF.Atan2(value.y, value.x) * 180 / System.MathF.PI);
        }

        /// <summary>Keeps the world pose, as Unity's SetParent does.</summary>
        public void SetParent(Transform newParent)
        {
            var (worldPosition, worldRotation) = (position, rotation);
            Join(newParent);
            (position, rotation) = (worldPosition, worldRotation);
            Host.SyncTree(this);
        }

        /// <summary>Moves this into the new parent's children, keeping the local pose.</summary>
        internal void Join(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal double wakeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute { }

    public sealed class ContextMenu : System.Attribute
    {
        /// <summary>
        /// The item name is dropped, while Unity's ContextMenu keeps it as menuItem and lists the
        /// method in the component's context menu in the editor.
        /// </summary>
        public ContextMenu(string itemName) { }
    }
}
