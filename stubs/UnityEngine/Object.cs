// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string _name;
        [NonSerialized] internal bool destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : _name; }
            set { if (this is Component c) c.gameObject.name = value; else _name = value; }
        }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>
        /// Here the object counts as null from this call on, while in Unity it stays alive and
        /// non-null until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Tree())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            obj.destroyed = true;
            PlayerHost.pendingDestroy.Add(obj);
        }

        /// <summary>
        /// Empty in this stub; in Unity it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Active().SelectMany(g => g.Live()).OfType<T>().ToArray();
        }

        // Copies the whole hierarchy and its components' fields; references into the copied hierarchy
        // point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.AwakeTree();
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (var c in source.Live())
            {
                if (c is Transform && c.GetType() == copy.transform.GetType())
                    map[c] = copy.transform;
                else
                {
                    var added = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(added);
                    map[c] = added;
                }
            }
            foreach (var child in source.transform.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Private fields without SerializeField are copied too, where Unity copies only serialized
        /// fields; fields other than Object references, arrays and generic lists end up shared by
        /// the original and the copy.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(MapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        private readonly bool inScene;
        private bool active = true;
        /// <summary>
        /// Any string is accepted as a tag in this stub, where Unity rejects a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene)
                scene.Add(this);
            Attach(new Transform());
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only Awake runs here when an object turns on; Unity also sends OnEnable on activation
        /// and OnDisable on deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                AwakeTree();
        }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (inScene && activeInHierarchy)
                c.DoAwake();
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            var old = transform;
            if (c is Transform t)
            {
                if (old != null)
                {
                    components.Remove(old);
                    t.localPosition = old.localPosition;
                    t.localRotation = old.localRotation;
                    t.parentTransform = old.parentTransform;
                    t.children = old.children;
                    t.children.ForEach(ch => ch.parentTransform = t);
                    if (t.parentTransform != null)
                        t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
                }
                transform = t;
            }
            components.Add(c);
        }

        public T GetComponent<T>() { return Live().OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return Live().FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return Live().OfType<T>().ToArray(); }
        /// <summary>
        /// Components on inactive descendants are included in this stub, where Unity's default call
        /// leaves inactive children out.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return Tree().SelectMany(g => g.Live()).OfType<T>().ToArray(); }

        /// <summary>
        /// A name that no behaviour has is silently ignored in this stub, where Unity's default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in Live().OfType<MonoBehaviour>().ToList())
                c.Send(methodName, value);
        }

        /// <summary>
        /// Only an object's own name is matched in this stub; Unity also accepts a path of names
        /// joined by slashes.
        /// </summary>
        public static GameObject Find(string name) { return Active().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return Active().FirstOrDefault(g => g.tag == tag); }

        internal static List<GameObject> Active() { return scene.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }
        internal IEnumerable<Component> Live() { return components.Where(c => !c.destroyed); }
        internal IEnumerable<GameObject> Tree() { return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree())); }

        internal void AwakeTree()
        {
            if (inScene && activeInHierarchy)
                foreach (var c in Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.Live()).ToList())
                    if (!c.awoken)
                        c.DoAwake();
        }
    }

    public class Component : Object
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }

        internal void DoAwake()
        {
            awoken = true;
            Send("Awake");
        }

        // Unity messages are found by name, private methods included; an exception is logged and the
        // frame goes on.
        internal void Send(string message, object arg = null)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            c.Advance();
            if (!c.done)
                PlayerHost.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        private object waitFor;
        private float resumeAt;
        private int frame;

        internal bool Ready()
        {
            if (PlayerHost.frameCount <= frame)
                return false;
            if (waitFor is WWW www)
                return www.isDone;
            if (waitFor is Coroutine inner)
                return inner.done;
            return Time.time >= resumeAt - 0.0001f;
        }

        internal void Advance()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.Log(e);
                done = true;
            }
            waitFor = done ? null : routine.Current;
            resumeAt = waitFor is WaitForSeconds w ? Time.time + w.seconds : 0;
            frame = PlayerHost.frameCount;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
