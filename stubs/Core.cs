// Stand-in for Unity's objects: GameObjects with components, a transform hierarchy, MonoBehaviours
// with coroutines and Invoke, and the Inspector's attributes. Written from what the game's scripts
// call; Engine.cs runs their messages for scenes built in code.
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

        // As in Unity, a destroyed object compares equal to null and is false as a bool.
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copy = Engine.Clone(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Activate(copy);
        }

        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Engine.Activate(Engine.Clone(original, parent));

        public static T[] FindObjectsOfType<T>() => Engine.Live<T>().ToArray();

        /// <summary>At the end of the frame, children too.</summary>
        public static void Destroy(GameObject obj) => Engine.pendingDestroy.Add(obj);

        public static void DestroyImmediate(GameObject obj) => Engine.DestroyNow(obj);
    }

    public class GameObject : Object
    {
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal bool isPrefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Outside a prefab and not destroyed: what gets messages and is found by physics.</summary>
        internal bool inScene => !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.inScene);

        /// <summary>
        /// While a scene is being built, no OnEnable or OnDisable is sent here, unlike Unity, which
        /// sends them at once; Load sends them after the build.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (!Engine.building) Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(require.type) == null) AddComponent(require.type);
            var component = Attach(type);
            Engine.InitSerialized(component);
            if (!Engine.building) Engine.Refresh(this);
            return component;
        }

        /// <summary>Adds the component with no messages; a RectTransform takes the Transform's place.</summary>
        internal Component Attach(Type type)
        {
            var component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is RectTransform rect)
            {
                rect.MoveHierarchyFrom(transform);
                components.Remove(transform);
                transform = rect;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        private Transform parentTransform;
        private List<Transform> children = new List<Transform>();

        /// <summary>The parent's position plus localPosition; rotation and scale do not compose.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal void MoveHierarchyFrom(Transform old)
        {
            localPosition = old.localPosition;
            rotation = old.rotation;
            parentTransform = old.parentTransform;
            parentTransform?.children.Insert(parentTransform.children.IndexOf(old), this);
            parentTransform?.children.Remove(old);
            children = old.children;
            foreach (var child in children) child.parentTransform = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;

        /// <summary>
        /// Returns nothing, whereas Unity returns a Coroutine; as in Unity, the routine runs to its
        /// first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Also ends a running coroutine that calls it, at its next yield.</summary>
        public void StopAllCoroutines()
        {
            foreach (var routine in Engine.routines.Where(r => r.owner == this)) routine.stopped = true;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class TextArea : Attribute { }
    /// <summary>
    /// The heading text is ignored here, whereas Unity shows it above the field in the Inspector.
    /// </summary>
    public class Header : Attribute { public Header(string header) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        /// <summary>
        /// Takes one type, whereas Unity's RequireComponent also has two-type and three-type
        /// constructors.
        /// </summary>
        public RequireComponent(Type type) { this.type = type; }
    }
}
