// The stand-in's own part, doing Unity's for scenes built in code: the frame step, scenes (builder
// methods, with Scenes standing for the build settings), prefabs, Instantiate's copy, and setting
// a private [SerializeField] field by name as the Inspector does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The build settings: SceneManager.LoadScene(i) runs Scenes[i].</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool building;
        internal static int? pendingScene;
        private static int frame;
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
            public bool stopped;
        }

        /// <summary>
        /// One frame: Start for new scripts, FixedUpdate, the physics step with its trigger messages,
        /// Update, due Invokes and coroutines, then pending destroys and a pending scene load.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started)) { behaviour.started = true; Send(behaviour, "Start"); }
            // FixedUpdate runs once per Step here, whereas Unity runs it zero or more times per
            // frame on its fixed timestep.
            foreach (var behaviour in Behaviours()) if (behaviour.enabledNow && behaviour.started) Send(behaviour, "FixedUpdate");
            Physics2D.Step(deltaTime);
            // No LateUpdate is sent after Update, unlike Unity.
            foreach (var behaviour in Behaviours()) if (behaviour.enabledNow && behaviour.started) Send(behaviour, "Update");
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            routines.RemoveAll(r => r.stopped);
            foreach (var routine in routines.ToList())
                if (!routine.stopped && routine.frame != frame && routine.resumeAt <= Time.time) Advance(routine);
            foreach (var obj in pendingDestroy.ToList()) DestroyNow(obj);
            pendingDestroy.Clear();
            if (pendingScene is int index) Load(index);
        }

        /// <summary>
        /// Destroys every object and builds scene index; Awake and OnEnable run once the builder has
        /// returned, so its fields are set first.
        /// </summary>
        public static void Load(int index)
        {
            pendingScene = null;
            foreach (var obj in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(obj);
            routines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            building = true;
            try { Scenes[index](); }
            finally { building = false; }
            foreach (var obj in objects.Where(o => o.transform.parent == null).ToList()) Refresh(obj);
        }

        /// <summary>A prefab and its children are not in the scene; Instantiate gives a live copy.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        /// <summary>Sets a field by name, private ones too, as the Inspector does.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, AnyInstance | BindingFlags.DeclaredOnly);
                if (info == null) continue;
                info.SetValue(target, info.FieldType.IsPrimitive ? Convert.ChangeType(value, info.FieldType) : value);
                return target;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>The components of type T on active objects in the scene.</summary>
        internal static List<T> Live<T>() => objects.Where(o => o.inScene && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<T>()).ToList();

        private static List<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabledNow).ToList();

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, AnyInstance);
            try { method?.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void SendAll(GameObject obj, string message, object arg)
        {
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                if (behaviour.enabledNow) Send(behaviour, message, arg);
        }

        /// <summary>Brings each script in line with its object: Awake once and OnEnable, or OnDisable.</summary>
        internal static void Refresh(GameObject obj)
        {
            bool active = obj.inScene && obj.activeInHierarchy;
            foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !behaviour.enabledNow)
                {
                    if (!behaviour.awoken) { behaviour.awoken = true; Send(behaviour, "Awake"); }
                    behaviour.enabledNow = true;
                    Send(behaviour, "OnEnable");
                }
                else if (!active && behaviour.enabledNow)
                {
                    behaviour.enabledNow = false;
                    Send(behaviour, "OnDisable");
                    behaviour.StopAllCoroutines();
                }
            }
            for (int i = 0; i < obj.transform.childCount; i++) Refresh(obj.transform.GetChild(i).gameObject);
        }

        internal static GameObject Activate(GameObject obj)
        {
            if (!building) Refresh(obj);
            return obj;
        }

        internal static void DestroyNow(GameObject obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            // Enabled scripts get OnDisable, but no OnDestroy is sent, whereas Unity sends one.
            Refresh(obj);
            obj.transform.parent = null;
            MarkDestroyed(obj);
        }

        private static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (var component in obj.components) component.destroyed = true;
            for (int i = 0; i < obj.transform.childCount; i++) MarkDestroyed(obj.transform.GetChild(i).gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            routine.frame = frame;
            bool isRunning;
            try { isRunning = routine.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); isRunning = false; }
            if (!isRunning || routine.stopped) routines.Remove(routine);
            else routine.resumeAt = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        /// <summary>
        /// Copies the hierarchy with its components; serialized fields that point into the original's
        /// hierarchy point to the copy's counterparts.
        /// </summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.parent = parent;
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var field in SerializedFields(from.GetType()))
                        field.SetValue(pair.Value, CopyValue(field.GetValue(from), map));
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            foreach (var component in original.components)
                map[component] = component == original.transform && !(component is RectTransform) ? copy.transform : copy.Attach(component.GetType());
            for (int i = 0; i < original.transform.childCount; i++)
                CloneTree(original.transform.GetChild(i).gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object obj: return map.TryGetValue(obj, out var counterpart) ? counterpart : obj;
                case UnityEvent unityEvent: return unityEvent.Copy();
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                default: return value;
            }
        }

        /// <summary>As after a scene loads, serialized UnityEvents and arrays are never null.</summary>
        internal static void InitSerialized(Component component)
        {
            foreach (var field in SerializedFields(component.GetType()))
            {
                if (field.GetValue(component) != null) continue;
                if (field.FieldType == typeof(UnityEvent)) field.SetValue(component, new UnityEvent());
                else if (field.FieldType.IsArray) field.SetValue(component, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            }
        }

        /// <summary>The fields Unity serializes: public or [SerializeField], below Component.</summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsNotSerialized && !field.IsInitOnly)
                        yield return field;
        }
    }
}
