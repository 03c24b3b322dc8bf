// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour with the lifecycle calls, coroutines, Invoke and SendMessage that the scripts use.
// Own code written from how src/ calls it; the frame loop lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name;
        internal bool destroyed;
        public virtual string name { get { return m_name; } set { m_name = value; } }

        /// <summary>
        /// Returns the object's runtime hash code, which is not guaranteed unique between live
        /// objects. Unity gives every loaded object its own instance ID.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name ?? GetType().Name; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && this == null); }
        public override int GetHashCode() { return GetInstanceID(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        /// <summary>
        /// The worldStays argument is ignored in this stub, so the copy always keeps its local pose
        /// under the parent. In Unity, passing true keeps the copy's world position and rotation
        /// instead.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldStays) where T : Object { return (T)Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T o = (T)Clone(original, null);
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original) { return Clone(original, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }

        static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) { Object copy = (Object)original.MemberwiseClone(); return copy; }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = go.CloneTree(map);
            clone.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Value is Component c) GameObject.Remap(c, map);
            if (parent != null) clone.transform.SetParent(parent, false);
            clone.StartLife();
            return original is GameObject ? clone : (Object)map[original];
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) { Engine.After(t, () => Destroy(obj)); return; }
            // With no delay, destruction happens right away in this stub: OnDisable and OnDestroy
            // run, and the object compares equal to null at once. Unity defers the actual
            // destruction until after the current Update loop.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform tr) tr.gameObject.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        /// <summary>
        /// Runs the same immediate path as Destroy with no delay, so the two calls act alike in
        /// this stub. In Unity, only DestroyImmediate takes effect at once.
        /// </summary>
        public static void DestroyImmediate(Object obj) { Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.Roots.ToArray())
            {
                if (!go.activeSelf) continue;
                if (typeof(T) == typeof(GameObject)) return go as T;
                T c = go.GetComponentInChildren(typeof(T), false) as T;
                if (c != null) return c;
            }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in Engine.Roots.ToArray())
                if (go.activeSelf) list.AddRange(go.GetComponentsInChildren(typeof(T), false).Cast<T>());
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset;
        bool m_active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            Engine.AddRoot(this);
        }
        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (var t in types) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            bool before = activeInHierarchy;
            m_active = value;
            bool after = activeInHierarchy;
            if (before != after) Propagate(after);
        }

        internal void Propagate(bool nowActive)
        {
            if (nowActive)
            {
                foreach (var c in components.ToArray())
                    if (c is Behaviour b && !destroyed) b.Activated();
                foreach (var child in transform.Children())
                    if (child.gameObject.activeSelf) child.gameObject.Propagate(true);
            }
            else
            {
                foreach (var child in transform.Children())
                    if (child.gameObject.activeSelf) child.gameObject.Propagate(false);
                foreach (var c in components.ToArray())
                    if (c is Behaviour b) b.Deactivated();
            }
        }

        internal void StartLife()
        {
            if (activeInHierarchy) Propagate(true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Serialization.Fill(c);
            if (activeInHierarchy && c is Behaviour b) b.Activated();
            return c;
        }
        internal void AddCloned(Component c) { components.Add(c); }

        internal void RemoveComponent(Component c)
        {
            if (c is Behaviour b) { b.Deactivated(); b.Destroyed(); }
            c.destroyed = true;
            components.Remove(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !asset) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in transform.Children())
            {
                if (!includeInactive && !child.gameObject.activeSelf) continue;
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        internal List<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            if (!includeInactive && !activeSelf) return list;
            list.AddRange(components.Where(c => type.IsInstanceOfType(c)));
            foreach (var child in transform.Children()) list.AddRange(child.gameObject.GetComponentsInChildren(type, includeInactive));
            return list;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        /// <summary>
        /// The options argument is ignored in this stub, so a message that no component handles
        /// passes silently. Unity logs an error when no receiver is found under
        /// SendMessageOptions.RequireReceiver.
        /// </summary>
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Call(method, value);
        }
        public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
        public void BroadcastMessage(string method, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            SendMessage(method, value, options);
            foreach (var child in transform.Children()) child.gameObject.BroadcastMessage(method, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                var t = root.transform.FindDeep(name);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (var root in Engine.Roots.ToArray())
                foreach (var t in root.GetComponentsInChildren<Transform>())
                    if (t.gameObject.tag == tag) return t.gameObject;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

        internal GameObject CloneTree(Dictionary<object, object> map)
        {
            var clone = new GameObject(name);
            clone.m_active = m_active;
            clone.tag = tag;
            clone.layer = layer;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.CopyFrom(transform);
            foreach (var c in components)
            {
                if (c is Transform) continue;
                var cc = (Component)c.CloneRaw();
                cc.Attach(clone);
                clone.AddCloned(cc);
                map[c] = cc;
            }
            foreach (var child in transform.Children())
            {
                var cg = child.gameObject.CloneTree(map);
                cg.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        internal static void Remap(Component c, Dictionary<object, object> map)
        {
            foreach (var f in Serialization.Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v == null) continue;
                if (map.TryGetValue(v, out object nv)) { f.SetValue(c, nv); continue; }
                if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
                {
                    var copy = (Array)arr.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        object e = copy.GetValue(i);
                        if (e != null && map.TryGetValue(e, out object ne)) copy.SetValue(ne, i);
                    }
                    f.SetValue(c, copy);
                }
                else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in list) copy.Add(e != null && map.TryGetValue(e, out object ne) ? ne : e);
                    f.SetValue(c, copy);
                }
                else if (v is IList && !(v is Array) && v.GetType().IsGenericType)
                {
                    f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
                }
            }
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy) Propagate(false);
            foreach (var child in transform.Children()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b) b.Destroyed();
                c.destroyed = true;
            }
            destroyed = true;
            transform.SetParent(null, false);
            Engine.RemoveRoot(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        GameObject m_gameObject;
        internal void Attach(GameObject go) { m_gameObject = go; }
        /// <summary>A copy as Instantiate makes it: serialized fields carry over; the scripts' other
        /// fields and the engine's own state (lifecycle flags, coroutines, invokes) start fresh.</summary>
        internal object CloneRaw()
        {
            var copy = MemberwiseClone();
            var fresh = Activator.CreateInstance(GetType(), true);
            var serialized = new HashSet<FieldInfo>(Serialization.Fields(GetType()));
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((t.Assembly != typeof(Component).Assembly && !serialized.Contains(f)) || t == typeof(MonoBehaviour) || (t == typeof(Behaviour) && f.Name != "m_enabled"))
                        f.SetValue(copy, f.GetValue(fresh));
            return copy;
        }
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string t) { return m_gameObject.tag == t; }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return m_gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return m_gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string method) { m_gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { m_gameObject.SendMessage(method, value); }
        public void SendMessage(string method, object value, SendMessageOptions o) { m_gameObject.SendMessage(method, value, o); }
        public void SendMessage(string method, SendMessageOptions o) { m_gameObject.SendMessage(method, null, o); }
        public void BroadcastMessage(string method) { m_gameObject.BroadcastMessage(method); }
        public void BroadcastMessage(string method, object value) { m_gameObject.BroadcastMessage(method, value); }
        public void BroadcastMessage(string method, SendMessageOptions o) { m_gameObject.BroadcastMessage(method, null, o); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool awoken, started, enabledCalled;
        public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (gameObject.activeInHierarchy)
                {
                    if (value) Activated(); else Deactivated();
                }
            }
        }
        internal virtual void Activated() { }
        internal virtual void Deactivated() { }
        internal virtual void Destroyed() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<Engine.Timer> invokes = new List<Engine.Timer>();

        internal override void Activated()
        {
            if (destroyed) return;
            if (!awoken) { awoken = true; Engine.Register(this); Call("Awake", null); }
            if (!enabled || enabledCalled || !gameObject.activeInHierarchy) return;
            enabledCalled = true;
            Call("OnEnable", null);
            if (!started) Engine.ScheduleStart(this);
        }
        internal override void Deactivated()
        {
            if (!enabledCalled) return;
            enabledCalled = false;
            Call("OnDisable", null);
            // Coroutines stop here whenever the behaviour is deactivated, including when only its
            // enabled flag is set to false. Unity stops coroutines when the GameObject is
            // deactivated or destroyed, but not when the script is merely disabled.
            foreach (var r in routines.ToArray()) r.done = true;
            routines.Clear();
        }
        internal override void Destroyed()
        {
            if (awoken) Call("OnDestroy", null);
            foreach (var i in invokes) i.cancelled = true;
            invokes.Clear();
            Engine.Unregister(this);
        }

        internal bool Call(string method, object arg)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != method) continue;
                    var ps = m.GetParameters();
                    object result;
                    if (ps.Length == 0) result = m.Invoke(this, null);
                    else if (ps.Length == 1) result = m.Invoke(this, new[] { arg });
                    else continue;
                    if (result is IEnumerator e) StartCoroutine(e);
                    return true;
                }
            }
            return false;
        }
        internal bool Has(string method)
        {
            for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method && m.GetParameters().Length == 0))
                    return true;
            return false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            routines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string method)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public Coroutine StartCoroutine(string method, object value)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; routines.Remove(co); } }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in routines.ToArray()) if (co.Holds(routine)) StopCoroutine(co);
        }
        public void StopCoroutine(string method)
        {
            foreach (var co in routines.ToArray()) if (co.method == method) StopCoroutine(co);
        }
        public void StopAllCoroutines() { foreach (var co in routines.ToArray()) StopCoroutine(co); }

        public void Invoke(string method, float time) { InvokeRepeating(method, time, -1f); }
        public void InvokeRepeating(string method, float time, float repeat)
        {
            Engine.Timer timer = null;
            timer = Engine.After(time, () =>
            {
                invokes.Remove(timer);
                if (!isActiveAndEnabled && repeat < 0) return;
                Call(method, null);
                if (repeat >= 0 && !timer.cancelled) InvokeRepeating(method, repeat, repeat);
            });
            timer.owner = this;
            timer.method = method;
            invokes.Add(timer);
        }
        public void CancelInvoke() { foreach (var i in invokes) i.cancelled = true; invokes.Clear(); }
        public void CancelInvoke(string method)
        {
            foreach (var i in invokes.Where(i => i.method == method).ToArray()) { i.cancelled = true; invokes.Remove(i); }
        }
        public bool IsInvoking(string method) { return invokes.Any(i => i.method == method && !i.cancelled); }
        public bool IsInvoking() { return invokes.Any(i => !i.cancelled); }

        public static void print(object message) { Debug.Log(message); }
    }
}
