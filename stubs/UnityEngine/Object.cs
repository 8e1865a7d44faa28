// 替身: UnityEngine.Object 与 GameObject (Unity 引擎的对象、组件、激活状态)。
// 被销毁的对象 == null (同 Unity); 占位对象见 Placeholders.cs。
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        [NonSerialized] internal string m_Name = "";

        public string name
        {
            get { var c = this as Component; return c != null ? (c.m_GameObject != null ? c.m_GameObject.m_Name : "") : m_Name; }
            set { var c = this as Component; if (c != null) { if (c.m_GameObject != null) c.m_GameObject.m_Name = value; } else m_Name = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other == null ? m_Destroyed : ReferenceEquals(this, other); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        { return (T)Cloner.Clone(original, parent, instantiateInWorldSpace, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        { return (T)Cloner.Clone(original, null, false, Tuple.Create(position, rotation)); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        { return (T)Cloner.Clone(original, parent, false, Tuple.Create(position, rotation)); }

        /// <summary>帧末销毁 (t 秒后), 同 Unity。</summary>
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            // Only GameObjects and Components wait in the end-of-frame queue; any other Object is
            // flagged destroyed at once, whereas Unity delays destruction of every object until
            // after the current update.
            if (obj is GameObject || obj is Component) EngineLoop.QueueDestroy(obj, Time.time + t);
            else obj.m_Destroyed = true;
        }
        /// <summary>
        /// This does nothing in the stub; Unity moves the object to a separate scene so it survives
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return EngineLoop.FindLive<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindLive<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        /// <summary>场景中的根 (否则为资源, 如 Resources.Load 的 prefab: 不运行脚本)。</summary>
        internal bool m_InSceneRoot;
        internal bool m_Placeholder;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            m_Name = name;
            // Every GameObject gets a RectTransform here, so a RectTransform lookup succeeds on
            // any object; an ordinary Unity GameObject has a plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InSceneRoot = inScene;
            if (inScene) EngineLoop.s_Roots.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) { return tag == t; }

        internal bool InScene { get { return m_Transform.root.gameObject.m_InSceneRoot; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; }
        }
        /// <summary>在场景中且激活: 脚本运行。</summary>
        internal bool Live { get { return !m_Destroyed && InScene && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.Refresh(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return m_Placeholder ? Placeholders.AddMissing(this, type) : null;
        }
        public T[] GetComponents<T>() { return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return;
            foreach (var c in t.m_GameObject.m_Components) if (c is T && !c.m_Destroyed) list.Add((T)(object)c);
            foreach (var ch in t.m_Children.ToArray()) Collect(ch, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched here too, while Unity's parameterless
            // GetComponentInParent only returns components on active GameObjects.
            for (var t = m_Transform; t != null; t = t.m_Parent)
                foreach (var c in t.m_GameObject.m_Components) if (c is T && !c.m_Destroyed) return (T)(object)c;
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            var c = (Component)Activator.CreateInstance(type);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
            if (m_Placeholder) Placeholders.FillFields(c);
            EngineLoop.Refresh(this, c);
            return c;
        }

        /// <summary>场景中激活的对象; "a/b/c" 按路径从根开始。找不到为 null。</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in EngineLoop.s_Roots.ToArray())
                {
                    if (r.name != parts[0] || r.m_GameObject.m_Destroyed) continue;
                    var t = parts.Length > 1 ? r.FindPath(parts[1], false) : r;
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (var r in EngineLoop.s_Roots.ToArray())
            {
                var t = FindActive(r, name);
                if (t != null) return t.m_GameObject;
            }
            return null;
        }
        static Transform FindActive(Transform t, string name)
        {
            if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return null;
            if (t.name == name) return t;
            foreach (var c in t.m_Children) { var f = FindActive(c, name); if (f != null) return f; }
            return null;
        }
    }
}
