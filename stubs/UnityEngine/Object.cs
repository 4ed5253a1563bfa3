// Stand-in for UnityEngine.Object, GameObject and Component: the scene graph the game's scripts run on.
// Not Unity: objects live in one scene list kept by Engine; destroyed objects compare equal to null.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextId = 1;
        private readonly int m_InstanceId = s_NextId++;
        private string m_Name = string.Empty;
        internal bool m_Destroyed;

        public virtual string name { get => m_Name; set => m_Name = value ?? string.Empty; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => exists != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && m_Destroyed;
        public override int GetHashCode() => m_InstanceId;
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Destroys the object at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            Engine.DestroyNow(obj);
        }

        /// <summary>
        /// Any GameObject is flagged here, child or root, unlike Unity, which honours
        /// DontDestroyOnLoad only for root GameObjects or components on them and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Instantiate(original, parent, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        /// <summary>
        /// Only components are collected, so asking for GameObject yields an empty array here,
        /// unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject root in Engine.SceneRoots())
            {
                foreach (Component c in root.GetComponentsInChildren(typeof(T), false))
                    found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one required type is held and only a one-type constructor exists, unlike Unity,
        /// whose attribute also takes two or three types.
        /// </summary>
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is dropped in this stub, unlike Unity, which keeps it on the attribute.
        /// </summary>
        public AddComponentMenu(string menuName) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_ActiveInHierarchy;
        internal bool m_InScene;
        internal bool m_DontDestroyOnLoad;
        private int m_Layer;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_InScene = inScene;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inScene)
            {
                Engine.AddRoot(this);
                m_ActiveInHierarchy = true;
            }
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any layer number and any tag string are stored as given here, unlike Unity, which
        /// rejects a layer outside 0 to 31 and throws when a tag is not defined.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveInHierarchy;
        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Lifecycle.RefreshActive(this);
        }

        internal bool ComputeActiveInHierarchy()
        {
            if (!m_InScene || !m_ActiveSelf) return false;
            Transform p = m_Transform.m_Parent;
            return p == null || p.gameObject.m_ActiveInHierarchy;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b) Lifecycle.Register(b);
            if (m_ActiveInHierarchy && c is Behaviour behaviour) Lifecycle.Activate(behaviour);
            return c;
        }

        internal void RemoveComponent(Component c) { m_Components.Remove(c); }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            return all.Length > 0 ? (T)(object)all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
            return result;
        }

        internal Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (go.m_Destroyed) return;
            if (!includeInactive && !go.m_ActiveInHierarchy && go.m_InScene) return;
            if (!includeInactive && !go.m_InScene && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                Collect(child.gameObject, type, includeInactive, list);
        }

        /// <summary>
        /// Inactive GameObjects up the chain are still searched here, unlike Unity, which by
        /// default returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Lifecycle.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The options argument is ignored, so no error is logged when nothing receives the
        /// message, unlike Unity with RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.RefreshEnabled(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.m_ActiveInHierarchy && !m_Destroyed;
    }
}
