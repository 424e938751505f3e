// Stand-in for the Unity engine (UnityEngine): objects, components, the scene and its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal bool pendingDestroy;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static implicit operator bool(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return GetInstanceID();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Engine.Clone(original);
            Transform t = ((GameObject)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                obj.pendingDestroy = true;
                Engine.destroyQueue.Add(obj);
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool self = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            components.Add(new Transform { gameObject = this });
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return self; } }

        public bool activeInHierarchy
        {
            get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (self == value)
            {
                return;
            }
            self = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)components.FirstOrDefault(c => c is T && !c.destroyed);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed).ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        /// <summary>
        /// This stub skips a method that no component has without a word, while Unity's default
        /// SendMessage logs an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !c.destroyed)
                {
                    Engine.Call(b, methodName, value);
                }
            }
        }

        /// <summary>The first active object of that name, or of that path of names.</summary>
        public static GameObject Find(string path)
        {
            return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && Engine.PathMatches(o.transform, path));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken;
        internal bool onEnabled;
        internal bool started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.Refresh(gameObject);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Frames always last 1/60 s here, while in Unity deltaTime and unscaledDeltaTime are
        /// measured for each frame.
        /// </summary>
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
    }

    /// <summary>The stand-in's own frame loop, for the host and the tests; not Unity's API.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public const float FixedTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        /// <summary>Clears the scene, time, prefs and input.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.time = 0;
            fixedTime = 0;
            PlayerPrefs.Clear();
            Input.axes.Clear();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.time += FrameTime;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            Time.deltaTime = FixedTime;
            while (fixedTime + FixedTime <= Time.time)
            {
                fixedTime += FixedTime;
                Send("FixedUpdate");
            }
            Time.deltaTime = FrameTime;
            Send("Update");
            foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner && i.owner.gameObject.activeInHierarchy)
                {
                    Call(i.owner, i.method, null);
                }
            }
            Resume(false);
            Resume(true);
            foreach (Object obj in destroyQueue.ToList())
            {
                Remove(obj);
            }
            destroyQueue.Clear();
        }

        /// <summary>Sends a per-frame message to each started behaviour that is still enabled and active.</summary>
        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live())
            {
                if (b.started && IsRunning(b))
                {
                    Call(b, message, null);
                }
            }
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool IsRunning(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                    continue;
                }
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : c.wait is Coroutine nested ? nested.done
                    : c.wait is WaitForSeconds ? Time.time >= c.until
                    : !endOfFrame;
                if (ready)
                {
                    Step(c);
                }
            }
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w)
            {
                c.until = Time.time + w.seconds;
            }
        }

        /// <summary>Sends Awake, OnEnable and OnDisable to what became active or inactive below obj.</summary>
        internal static void Refresh(GameObject obj)
        {
            foreach (Component c in obj.components.ToArray())
            {
                if (c is Behaviour b && !b.destroyed)
                {
                    if (!b.awoken && obj.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake", null);
                    }
                    bool run = IsRunning(b) && b.awoken;
                    if (run && !b.onEnabled)
                    {
                        b.onEnabled = true;
                        Call(b, "OnEnable", null);
                    }
                    else if (!run && b.onEnabled)
                    {
                        b.onEnabled = false;
                        Call(b, "OnDisable", null);
                    }
                }
            }
            foreach (Transform child in obj.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Remove(child.gameObject);
                }
                foreach (Component c in go.components.ToArray())
                {
                    Remove(c);
                }
                go.transform.SetParent(null);
                objects.RemoveAll(o => ReferenceEquals(o, go));
                go.destroyed = true;
                return;
            }
            if (obj is Behaviour b)
            {
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Call(b, "OnDisable", null);
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null);
                }
            }
            Component comp = (Component)obj;
            obj.destroyed = true;
            if (!(comp is Transform))
            {
                comp.gameObject.components.RemoveAll(c => ReferenceEquals(c, comp));
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a message by reflection, with or without its parameter; an exception is logged.</summary>
        internal static void Call(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Every live object, in the order they were made.</summary>
        public static GameObject[] Objects()
        {
            return objects.ToArray();
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        internal static bool PathMatches(Transform t, string path)
        {
            string[] names = path.Split('/');
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != names[i])
                {
                    return false;
                }
            }
            return true;
        }

        internal static Object Clone(Object original)
        {
            // This stub casts to GameObject, so cloning a component on its own throws
            // InvalidCastException. Unity instead clones the component's whole GameObject and
            // returns the matching component.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneObject(source, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    Remap(c, map);
                }
            }
            clone.self = source.self;
            Refresh(clone);
            return clone;
        }

        static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = false };
            map[source] = clone;
            map[source.transform] = clone.transform;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, including private non-serialized ones. It
                // shares nested objects with the original, except remapped references, arrays and
                // generic lists. Unity's Instantiate copies only serialized fields and gives
                // serializable class members their own copies.
                Component copy = (Component)c.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                copy.gameObject = clone;
                if (copy is Behaviour b)
                {
                    b.awoken = b.onEnabled = b.started = false;
                }
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneObject(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
                childClone.self = child.gameObject.self;
            }
            return clone;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (value is Array array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(MapItem(copy.GetValue(i), map), i);
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copy.Add(MapItem(item, map));
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        static object MapItem(object item, Dictionary<Object, Object> map)
        {
            return item is Object o && map.TryGetValue(o, out Object mapped) ? mapped : item;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// This stub draws nothing, while Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir)
        {
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // An axis that was never set reads 0 here, while Unity throws an ArgumentException for
            // an axis not defined in its input settings.
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        /// <summary>The stand-in's own: what the player holds on that axis.</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 whatever the window, while Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>Kept in a plain file once Open names one; otherwise in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (System.IO.File.Exists(path))
            {
                foreach (string line in System.IO.File.ReadAllLines(path))
                {
                    string[] parts = line.Split('=');
                    values[parts[0]] = int.Parse(parts[1]);
                }
            }
        }

        internal static void Clear()
        {
            file = null;
            values.Clear();
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                // This stub rewrites the whole file on every SetInt and keeps only ints. Unity
                // holds changes in memory until PlayerPrefs.Save or quitting, and also stores
                // floats and strings.
                System.IO.File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The label is dropped here, while Unity shows it above the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so AddComponent does not bring in the required component as
        /// Unity does.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
