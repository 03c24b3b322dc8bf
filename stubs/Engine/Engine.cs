// Stand-in for the Unity engine's player loop: Transform hierarchy, coroutines and yield
// instructions, Time, and the frame loop (Engine.Tick) that a host calls. Also the scene-load
// step that fills a component's serialized fields as loading a scene would. Own code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        internal List<Transform> Children() { return m_children.ToList(); }
        internal void CopyFrom(Transform t) { localPosition = t.localPosition; localScale = t.localScale; localRotation = t.localRotation; }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { return m_parent == null ? this : m_parent.root; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int i) { return m_children[i]; }
        public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
        /// <summary>
        /// A root object reports 0 here, and the sibling setters below do nothing for it; Unity
        /// orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }
        public void SetAsLastSibling() { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Add(this); } }
        public void SetAsFirstSibling() { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Insert(0, this); } }
        public void SetSiblingIndex(int i) { if (m_parent != null) { m_parent.m_children.Remove(this); m_parent.m_children.Insert(Math.Min(i, m_parent.m_children.Count), this); } }
        public bool IsChildOf(Transform t) { for (var p = this; p != null; p = p.m_parent) if (p == t) return true; return false; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_parent)) return;
            Vector3 world = position;
            bool before = gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this); else Engine.RemoveRoot(gameObject);
            m_parent = p;
            // Copies the new parent's layer onto the object; Unity's SetParent leaves the layer
            // unchanged.
            if (p != null) { p.m_children.Add(this); gameObject.layer = p.gameObject.layer; }
            else if (!gameObject.destroyed) Engine.AddRoot(gameObject);
            // Only the world position is kept here; Unity with worldPositionStays also keeps the
            // world rotation and scale by adjusting the local ones.
            if (worldPositionStays) position = world;
            bool after = gameObject.activeInHierarchy;
            if (before != after) gameObject.Propagate(after);
        }
        public void DetachChildren() { foreach (var c in Children()) c.SetParent(null); }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            // Sets the local rotation even under a parent; in Unity this setter takes a world
            // rotation.
            set { localRotation = value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); } }

        /// <summary>
        /// Scales and offsets the point but ignores rotation, which Unity's TransformPoint applies;
        /// InverseTransformPoint below likewise ignores rotation and gives 0 on an axis of zero
        /// scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        /// <summary>
        /// Adds to localPosition as given; Unity's Translate moves along the object's own rotated
        /// axes in world units.
        /// </summary>
        public void Translate(Vector3 v) { localPosition += v; }
        public void Rotate(Vector3 euler) { localRotation = Quaternion.Euler(localEulerAngles + euler); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        internal Transform FindDeep(string name)
        {
            if (gameObject.name == name) return this;
            foreach (var c in m_children) { var f = c.FindDeep(name); if (f != null) return f; }
            return null;
        }
        public Transform FindChild(string name) { return Find(name); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float s) : base(s) { } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_p;
        public WaitUntil(Func<bool> p) { m_p = p; }
        public override bool keepWaiting { get { return !m_p(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_p;
        public WaitWhile(Func<bool> p) { m_p = p; }
        public override bool keepWaiting { get { return m_p(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        float m_wakeAt;
        Coroutine m_waitFor;
        internal bool done;
        internal string method;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
            method = routine.GetType().Name.Split('>')[0].TrimStart('<');
            Engine.coroutines.Add(this);
        }
        internal bool Holds(IEnumerator e) { return m_stack.Contains(e); }

        internal void Step()
        {
            if (done) return;
            if (m_owner.destroyed || !m_owner.gameObject.activeInHierarchy) { Finish(); return; }
            if (Time.time < m_wakeAt) return;
            if (m_waitFor != null && !m_waitFor.done) return;
            m_waitFor = null;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                if (!top.MoveNext()) { m_stack.Pop(); continue; }
                object y = top.Current;
                // WaitForSecondsRealtime takes this path too, so it waits on scaled Time.time
                // here, unlike Unity, which waits in real time.
                if (y is WaitForSeconds w) { m_wakeAt = Time.time + w.seconds; return; }
                if (y is Coroutine c) { m_waitFor = c; if (!c.done) return; m_waitFor = null; continue; }
                if (y is IEnumerator e) { m_stack.Push(e); continue; }
                // null, WaitForEndOfFrame and WaitForFixedUpdate all resume at the next Tick; in
                // Unity the last two resume at the end of the frame or after the physics step.
                return;
            }
            Finish();
        }
        void Finish() { done = true; m_owner.routines.Remove(this); }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, unscaledTime;
        public static float timeScale = 1f;
        public static int frameCount;
        public static float fixedDeltaTime = 0.02f;
        public static float timeSinceLevelLoad;
    }

    /// <summary>The frame loop: the host builds objects, then calls Tick for each frame.</summary>
    public static class Engine
    {
        public class Timer
        {
            public float at;
            public Action action;
            public bool cancelled;
            public MonoBehaviour owner;
            public string method;
        }

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_toStart = new List<MonoBehaviour>();
        static readonly List<Timer> s_timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static string s_pendingScene;

        /// <summary>Builds the named scene; set by the host (SceneManager.LoadScene hands over to it).</summary>
        public static Action<string> SceneLoader;
        public static string ActiveScene = "";
        public static bool QuitRequested;

        public static IReadOnlyList<GameObject> Roots { get { return s_roots; } }
        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
        internal static void Register(MonoBehaviour mb) { s_behaviours.Add(mb); }
        internal static void Unregister(MonoBehaviour mb) { s_behaviours.Remove(mb); s_toStart.Remove(mb); }
        internal static void ScheduleStart(MonoBehaviour mb) { if (!s_toStart.Contains(mb)) s_toStart.Add(mb); }

        public static Timer After(float seconds, Action action)
        {
            var t = new Timer { at = Time.time + seconds, action = action };
            s_timers.Add(t);
            return t;
        }

        internal static void RequestScene(string name) { s_pendingScene = name; }

        /// <summary>Destroys every object, including those kept across scenes: a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in s_roots.ToArray()) go.DestroyTree();
            s_roots.Clear(); s_behaviours.Clear(); s_toStart.Clear(); s_timers.Clear(); coroutines.Clear();
            s_pendingScene = null;
            QuitRequested = false;
        }

        /// <summary>Unloads the objects of the current scene and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in s_roots.ToArray()) if (!go.keep && !go.asset) go.DestroyTree();
            foreach (var t in s_timers) if (t.owner != null && t.owner.destroyed) t.cancelled = true;
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            SceneLoader?.Invoke(name);
        }

        static void RunStarts()
        {
            while (s_toStart.Count > 0)
            {
                var list = s_toStart.ToArray();
                s_toStart.Clear();
                foreach (var mb in list)
                    if (!mb.started && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; mb.Call("Start", null); }
                    else if (!mb.started && !mb.destroyed) { }
            }
        }

        /// <summary>Runs one frame of dt seconds: Start, timers, Update, coroutines, LateUpdate.</summary>
        public static void Tick(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            // realtimeSinceStartup advances by the simulated dt here rather than by wall-clock
            // time as in Unity.
            Time.realtimeSinceStartup += dt;
            Time.timeSinceLevelLoad += Time.deltaTime;
            Time.frameCount++;
            RunStarts();
            foreach (var t in s_timers.Where(t => t.at <= Time.time).ToArray())
            {
                s_timers.Remove(t);
                if (!t.cancelled && (t.owner == null || !t.owner.destroyed)) t.action();
            }
            foreach (var mb in s_behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("Update", null);
            foreach (var co in coroutines.ToArray()) co.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var mb in s_behaviours.ToArray())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) mb.Call("LateUpdate", null);
            RunStarts();
            Input.EndFrame();
            if (s_pendingScene != null) { string s = s_pendingScene; s_pendingScene = null; LoadScene(s); }
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Tick(dt);
        }
    }

    /// <summary>What a scene or prefab load does: serialized fields that refer to components,
    /// objects, lists or strings are never null afterwards.</summary>
    public static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        [ThreadStatic] static int s_depth;
        public static int MaxDepth = 3;

        public static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var fs)) return fs;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.Name.Contains("<"))
                            list.Add(f);
                return s_fields[type] = list.ToArray();
            }
        }

        internal static void Fill(Component c)
        {
            // Past MaxDepth no more objects are made, but strings and lists are never null.
            bool deep = s_depth >= MaxDepth;
            s_depth++;
            try
            {
                Component owner;
                foreach (var f in Fields(c.GetType()))
                {
                    if (f.GetValue(c) != null) continue;
                    // Unity fills strings, arrays and lists the same way, but leaves an unassigned
                    // GameObject, Transform or component reference null; this stub instead links
                    // an enclosing component of that type or makes a child object for it.
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (deep) continue;
                    else if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
                    else if (ft == typeof(Transform)) f.SetValue(c, Child(c, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && (owner = Owner(c, ft)) != null) f.SetValue(c, owner);
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                        f.SetValue(c, Child(c, f.Name).gameObject.AddComponent(ft));
                    else if (typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var o = (Object)Activator.CreateInstance(ft);
                        o.name = f.Name;
                        f.SetValue(c, o);
                    }
                }
            }
            finally { s_depth--; }
        }

        /// <summary>A reference to a type that an enclosing object carries points back at it.</summary>
        static Component Owner(Component c, Type type)
        {
            for (var t = c.transform.parent; t != null; t = t.parent)
            {
                var owner = t.GetComponent(type);
                if (owner != null) return owner;
            }
            return null;
        }

        static Transform Child(Component c, string name)
        {
            var go = new GameObject(name.TrimStart('_').StartsWith("m_") ? name.Substring(2) : name);
            go.asset = c.gameObject.asset;
            go.transform.SetParent(c.transform, false);
            return go.transform;
        }
    }
}
