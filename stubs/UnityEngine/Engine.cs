// The engine stand-in's core (not Unity): the one scene, the frame loop that drives the game's MonoBehaviours,
// destruction at the end of the frame, coroutines and invokes. Stand-in-only entry points are on Engine:
// RegisterScene (the host says how each scene's root objects are made), Step/Frame (advance time),
// Spawn (make objects from the prefab line format), Find (an object by its hierarchy path) and Reset (for tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame: the game asks for 30 frames a second.</summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> s_Roots = new List<GameObject>();
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static SceneManagement.AsyncOperationLoad s_PendingLoad;
        private static string s_ResourcesRoot;

        /// <summary>The folder Resources.Load reads from: the build's Resources/ beside the game's assembly.</summary>
        public static string ResourcesRoot
        {
            get => s_ResourcesRoot ?? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Engine).Assembly.Location), "Resources");
            set => s_ResourcesRoot = value;
        }

        public static string ActiveScene { get; private set; } = string.Empty;

        private static readonly DateTime DefaultStartDate = new DateTime(2017, 8, 1, 10, 0, 0);

        /// <summary>The device's date and time when the engine started; the host or a test may set it.</summary>
        public static DateTime StartDate { get; set; } = DefaultStartDate;

        /// <summary>The device's clock: StartDate plus the time the frames have run.</summary>
        public static DateTime Now => StartDate.AddSeconds(Time.realtimeSinceStartup);

        /// <summary>Set when the game calls Application.Quit().</summary>
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { s_Scenes[name] = build; }

        public static IEnumerable<GameObject> SceneRoots() => s_Roots.ToArray();

        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }

        /// <summary>Loads a scene now: unloads what is not DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            // An unregistered name throws an ArgumentException here, whereas Unity's
            // SceneManager.LoadScene logs this message as an error and carries on.
            if (!s_Scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            ActiveScene = name;
            build();
        }

        /// <summary>Makes objects in the scene from the prefab line format (see Prefab) and activates them.</summary>
        public static GameObject Spawn(string lines, Transform parent = null)
        {
            GameObject root = Prefab.Parse(lines, "scene", true);
            if (parent != null) root.transform.SetParent(parent, false);
            Lifecycle.ActivateTree(new[] { root });
            return root;
        }

        /// <summary>An object by its hierarchy path from a scene root ("UI Root/Panel/Button"), or the first
        /// active object whose path ends with the given one; "Name#2" picks the second such object.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            int hash = last.LastIndexOf('#'), nth = 1;
            if (hash > 0 && int.TryParse(last.Substring(hash + 1), out nth)) parts[parts.Length - 1] = last.Substring(0, hash);
            else nth = 1;
            if (nth == 1)
            {
                foreach (GameObject root in s_Roots)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null) return t.gameObject;
                }
            }
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject root in s_Roots) FindBySuffix(root.transform, parts, found);
            return found.Count >= nth ? found[nth - 1] : null;
        }

        private static void FindBySuffix(Transform t, string[] parts, List<GameObject> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (EndsWith(t, parts)) found.Add(t.gameObject);
            foreach (Transform c in t.m_Children.ToArray()) FindBySuffix(c, parts, found);
        }

        private static bool EndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
                if (t == null || t.gameObject.name != parts[i]) return false;
            return true;
        }

        /// <summary>Runs as many frames as fit in the given seconds (at least one).</summary>
        public static void Step(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>One frame, in Unity's order.</summary>
        public static void Frame()
        {
            // Every frame advances time by exactly FrameTime, whereas Unity's frames last as long
            // as the device takes, so time here depends only on how many frames have run.
            Time.Advance(FrameTime);
            SceneManagement.SceneManager.ProcessPendingLoad();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.BeginFixed();
                Lifecycle.CallAll(Lifecycle.Phase.FixedUpdate);
                Physics2D.Simulate(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutines.When.Fixed);
                Time.EndFixed();
            }
            Lifecycle.StartPending();
            Lifecycle.CallAll(Lifecycle.Phase.Update);
            Invokes.Run();
            Coroutines.Resume(Coroutines.When.AfterUpdate);
            Lifecycle.CallAll(Lifecycle.Phase.LateUpdate);
            Coroutines.Resume(Coroutines.When.EndOfFrame);
            ProcessDestroyQueue();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        private static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            KeyValuePair<Object, float>[] due = s_DestroyQueue.FindAll(p => p.Value <= Time.time).ToArray();
            s_DestroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (!go.m_InScene) { Debug.LogWarning("Destroying assets is not permitted: " + go.name); return; }
                Lifecycle.DestroyTree(go);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                else RemoveRoot(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c) Lifecycle.DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        /// <summary>Puts the engine back to a fresh start (for tests): every object destroyed, time, input,
        /// random numbers, loaded resources and the PlayerPrefs cache reset.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear();
            s_DestroyQueue.Clear();
            s_PendingLoad = null;
            Lifecycle.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Physics2D.Clear();
            Time.Reset();
            Input.Reset();
            Random.InitState(0);
            Resources.ClearCache();
            PlayerPrefs.Reload();
            QuitRequested = false;
            ActiveScene = string.Empty;
            StartDate = DefaultStartDate;
        }

        /// <summary>Sends OnApplicationPause to every active behaviour, as a device does when the app is paused or resumed.</summary>
        public static void SendApplicationPause(bool paused) => Lifecycle.Broadcast("OnApplicationPause", paused);
    }

    internal static class Lifecycle
    {
        internal enum Phase { FixedUpdate, Update, LateUpdate }

        private sealed class Methods
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy;
        }

        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly Dictionary<Type, Methods> s_Methods = new Dictionary<Type, Methods>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Named = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear() { s_Behaviours.Clear(); }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Named.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length < found.GetParameters().Length))
                        found = m;
                }
            }
            s_Named[(type, name)] = found;
            return found;
        }

        private static Methods MethodsOf(Type type)
        {
            if (s_Methods.TryGetValue(type, out Methods m)) return m;
            MethodInfo Zero(string n)
            {
                MethodInfo mi = FindMethod(type, n);
                return mi != null && mi.GetParameters().Length == 0 ? mi : null;
            }
            m = new Methods
            {
                Awake = Zero("Awake"), OnEnable = Zero("OnEnable"), Start = Zero("Start"), Update = Zero("Update"),
                LateUpdate = Zero("LateUpdate"), FixedUpdate = Zero("FixedUpdate"), OnDisable = Zero("OnDisable"), OnDestroy = Zero("OnDestroy")
            };
            s_Methods[type] = m;
            return m;
        }

        internal static object Call(Component target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(m.IsStatic ? null : target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Register(Behaviour b) { s_Behaviours.Add(b); }

        internal static void Activate(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.m_ActiveInHierarchy) return;
            Methods m = MethodsOf(b.GetType());
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, m.Awake);
                if (b.m_Destroyed || !b.m_GameObject.m_ActiveInHierarchy) return;
            }
            if (b.m_Enabled && !b.m_OnEnableCalled)
            {
                b.m_OnEnableCalled = true;
                Call(b, m.OnEnable);
            }
        }

        private static void Disable(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Call(b, MethodsOf(b.GetType()).OnDisable);
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (b.m_Destroyed || !b.m_GameObject.m_ActiveInHierarchy) return;
            if (b.m_Enabled) Activate(b);
            else Disable(b);
        }

        /// <summary>Recomputes activeInHierarchy under go, then sends Awake/OnEnable or OnDisable where it changed.</summary>
        internal static void RefreshActive(GameObject go)
        {
            List<GameObject> changed = new List<GameObject>();
            Mark(go, changed);
            Fire(changed);
        }

        /// <summary>Activates new trees (a built scene, a clone): all flags first, as Unity does, then the messages.</summary>
        internal static void ActivateTree(IEnumerable<GameObject> roots)
        {
            List<GameObject> changed = new List<GameObject>();
            foreach (GameObject root in roots)
            {
                MarkInScene(root);
                Mark(root, changed);
            }
            Fire(changed);
        }

        internal static void MarkInScene(GameObject go)
        {
            go.m_InScene = true;
            foreach (Transform c in go.transform.m_Children) MarkInScene(c.gameObject);
        }

        private static void Mark(GameObject go, List<GameObject> changed)
        {
            bool now = go.ComputeActiveInHierarchy();
            if (now == go.m_ActiveInHierarchy) return;
            go.m_ActiveInHierarchy = now;
            changed.Add(go);
            foreach (Transform c in go.transform.m_Children.ToArray()) Mark(c.gameObject, changed);
        }

        private static void Fire(List<GameObject> changed)
        {
            foreach (GameObject g in changed)
            {
                if (g.m_Destroyed) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (!(c is Behaviour b) || b.m_Destroyed) continue;
                    if (g.m_ActiveInHierarchy) Activate(b);
                    else
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                    }
                }
            }
        }

        internal static void StartPending()
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started || !b.isActiveAndEnabled || !b.m_Awoken) continue;
                b.m_Started = true;
                object r = Call(b, MethodsOf(b.GetType()).Start);
                if (r is IEnumerator routine && b is MonoBehaviour mb && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            }
        }

        internal static void CallAll(Phase phase)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started || !b.isActiveAndEnabled) continue;
                Methods m = MethodsOf(b.GetType());
                Call(b, phase == Phase.Update ? m.Update : phase == Phase.LateUpdate ? m.LateUpdate : m.FixedUpdate);
            }
        }

        /// <summary>Calls a message (OnTriggerEnter2D, OnClick, ...) on every active behaviour of a GameObject that has it.</summary>
        internal static bool SendMessage(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b) || b.m_Destroyed) continue;
                MethodInfo m = FindMethod(c.GetType(), name);
                if (m == null) continue;
                received = true;
                Call(c, m, arg);
            }
            return received;
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (!b.isActiveAndEnabled) continue;
                MethodInfo m = FindMethod(b.GetType(), name);
                if (m != null) Call(b, m, arg);
            }
        }

        internal static void DestroyTree(GameObject go)
        {
            foreach (Transform c in go.transform.m_Children.ToArray()) DestroyTree(c.gameObject);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_ActiveInHierarchy = false;
            go.m_Destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is Behaviour b)
            {
                if (b.m_GameObject.m_ActiveInHierarchy) Disable(b);
                if (b.m_Awoken) Call(b, MethodsOf(b.GetType()).OnDestroy);
                if (b is MonoBehaviour mb) { Coroutines.Stop(mb, _ => true); Invokes.Cancel(mb, null); }
                s_Behaviours.Remove(b);
            }
            if (c is Collider2D col) Physics2D.Forget(col);
            c.m_Destroyed = true;
            if (!(c is Transform)) c.m_GameObject.RemoveComponent(c);
        }
    }

    internal static class Coroutines
    {
        internal enum When { AfterUpdate, Fixed, EndOfFrame }

        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Clear() { s_All.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_All.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                bool more;
                try
                {
                    more = c.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Done = true;
                    s_All.Remove(c);
                    return;
                }
                object y = c.m_Routine.Current;
                c.m_Yield = y;
                c.m_WaitingOn = null;
                c.m_YieldFrame = Time.frameCount;
                c.m_YieldTick = s_Tick;
                if (y is IEnumerator nested)
                {
                    c.m_WaitingOn = Start(c.m_Owner, nested);
                    if (c.m_WaitingOn.m_Done) continue;
                }
                else if (y is Coroutine co)
                {
                    c.m_WaitingOn = co;
                    if (co.m_Done) continue;
                }
                else if (y is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        private static int s_Tick;

        internal static void Resume(When when)
        {
            s_Tick++;
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.m_ActiveInHierarchy) continue;
                if (c.m_YieldTick >= s_Tick) continue;
                object y = c.m_Yield;
                bool ready;
                if (y is WaitForFixedUpdate) ready = when == When.Fixed;
                else if (y is WaitForEndOfFrame) ready = when == When.EndOfFrame;
                else if (when != When.AfterUpdate) ready = false;
                else if (c.m_WaitingOn != null) ready = c.m_WaitingOn.m_Done;
                else if (y is WaitForSeconds) ready = Time.time >= c.m_ResumeTime && c.m_YieldFrame < Time.frameCount;
                else if (y is AsyncOperation op) ready = op.isDone;
                else ready = c.m_YieldFrame < Time.frameCount;
                if (ready) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Owner == (object)owner && which(c))
                {
                    c.m_Done = true;
                    s_All.Remove(c);
                }
            }
        }
    }

    internal static class Invokes
    {
        private sealed class Item
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        private static readonly List<Item> s_Items = new List<Item>();

        internal static void Clear() { s_Items.Clear(); }

        internal static void Add(MonoBehaviour owner, string method, float delay)
        {
            s_Items.Add(new Item { Owner = owner, Method = method, Time = UnityEngine.Time.time + delay });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_Items.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        }


        internal static void Run()
        {
            foreach (Item i in s_Items.ToArray())
            {
                if (i.Time > UnityEngine.Time.time) continue;
                if (i.Owner.m_Destroyed) { s_Items.Remove(i); continue; }
                if (!i.Owner.isActiveAndEnabled) continue;
                s_Items.Remove(i);
                MethodInfo m = Lifecycle.FindMethod(i.Owner.GetType(), i.Method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.Owner.GetType().Name + "." + i.Method + " couldn't be called.");
                else Lifecycle.Call(i.Owner, m);
            }
        }
    }
}
