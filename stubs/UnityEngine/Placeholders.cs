// 替身: Unity 编辑器提供的场景 / prefab 内容 (这里没有), 以空白占位对象代替; 以及 Object.Instantiate 的深拷贝 (Unity 的序列化复制)。
// 占位对象 (及其子节点、拷贝): transform.Find 创建缺少的子节点; GetComponent<T>() 添加缺少的组件
// (T 为抽象类时取与占位对象同名的具体类); 新组件的序列化 Object 字段为 null 时填入 transform.Find(字段名)。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static readonly Dictionary<string, Type> s_Concrete = new Dictionary<string, Type>();
        static readonly HashSet<Type> s_Filling = new HashSet<Type>();

        internal static GameObject NewAsset(string name) { return new GameObject(name, false) { m_Placeholder = true }; }

        /// <summary>在场景中按路径取得 (或创建) 占位对象, 如 "Canvas/UIPanelCavas"。</summary>
        internal static GameObject InScene(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            var root = EngineLoop.s_Roots.FirstOrDefault(r => r.name == parts[0] && !r.m_GameObject.m_Destroyed);
            if (root == null) root = new GameObject(parts[0]) { m_Placeholder = true }.transform;
            return (parts.Length > 1 ? root.FindPath(parts[1], true) : root).m_GameObject;
        }

        internal static Transform NewChild(Transform parent, string name)
        {
            var go = new GameObject(name, false) { m_Placeholder = true };
            go.transform.m_Parent = parent;
            parent.m_Children.Add(go.transform);
            return go.transform;
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            var name = go.name;
            while (name.EndsWith("(Clone)")) name = name.Substring(0, name.Length - 7).TrimEnd();
            var key = type.AssemblyQualifiedName + "|" + name;
            Type concrete;
            if (!s_Concrete.TryGetValue(key, out concrete))
            {
                concrete = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                    .FirstOrDefault(t => t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t) && type.IsAssignableFrom(t));
                if (concrete == null && !type.IsAbstract && typeof(Component).IsAssignableFrom(type)) concrete = type;
                s_Concrete[key] = concrete;
            }
            return concrete == null ? null : go.AddComponent(concrete);
        }
        static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsLiteral && !f.IsNotSerialized && !f.IsInitOnly
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    yield return f;
        }

        /// <summary>占位对象上新加组件的序列化字段: Object 类型且为 null 的填入同名子节点 (或空白资源), 数组与列表为空。</summary>
        internal static void FillFields(Component c)
        {
            var type = c.GetType();
            if (type.Assembly == typeof(Object).Assembly || s_Filling.Contains(type) || s_Filling.Count > 8) return;
            s_Filling.Add(type);
            try
            {
                foreach (var f in Fields(type).Where(IsSerialized))
                {
                    var ft = f.FieldType;
                    if (f.GetValue(c) != null) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, c.transform.Find(f.Name).gameObject);
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(c, c.transform.Find(f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        var comp = c.transform.Find(f.Name).GetComponent(ft);
                        if (!ReferenceEquals(comp, null)) f.SetValue(c, comp);
                    }
                    else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(TextAsset) && !ft.IsAbstract)
                    {
                        var o = (Object)Activator.CreateInstance(ft, true);
                        o.name = f.Name;
                        f.SetValue(c, o);
                    }
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
            finally { s_Filling.Remove(type); }
        }

    }

    /// <summary>Object.Instantiate: 复制对象、子节点与组件的序列化字段; 指向被复制层级内部的引用改指向拷贝 (同 Unity)。</summary>
    internal static class Cloner
    {
        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldStays, Tuple<Vector3, Quaternion> pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // A non-GameObject asset is copied here with MemberwiseClone, which is a shallow
                // copy. Its reference fields, including arrays and lists, still point at the
                // original's objects. Unity's Instantiate copies the serialized data, so there the
                // copy gets its own arrays and nested serializable objects.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var root = CopyTree(srcGo, map);
            root.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            var t = root.transform;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            else { root.m_InSceneRoot = true; EngineLoop.s_Roots.Add(t); }
            if (pose != null) { t.position = pose.Item1; t.rotation = pose.Item2; }
            else if (parent != null && worldStays) { t.position = srcGo.transform.position; t.rotation = srcGo.transform.rotation; }
            EngineLoop.Refresh(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.m_Name, false) { m_ActiveSelf = src.m_ActiveSelf, m_Placeholder = src.m_Placeholder, layer = src.layer, tag = src.tag };
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            ((RectTransform)t).m_SizeDelta = ((RectTransform)st).m_SizeDelta;
            foreach (var c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                if (nc is Behaviour b) b.m_Enabled = ((Behaviour)c).m_Enabled;
                if (nc is MonoBehaviour mb) EngineLoop.s_Behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var ch in st.m_Children.ToArray())
            {
                if (ch.m_GameObject.m_Destroyed) continue;
                var cc = CopyTree(ch.m_GameObject, map);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>工程脚本: 只复制序列化字段; 替身自己的组件 (Image, Text ...): 除 [NonSerialized] 外全部复制。</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Placeholders.Fields(src.GetType()))
            {
                if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
                bool stub = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (!stub && !Placeholders.IsSerialized(f)) continue;
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            var o = v as Object;
            if (!ReferenceEquals(o, null)) { object c; return map.TryGetValue(o, out c) ? c : o; }
            var type = v.GetType();
            if (type.IsValueType || v is string) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneFor(target => CopyValue(target, map, depth));
            if (depth > 10) return Skip;
            if (type.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) { var ne = CopyValue(e, map, depth + 1); nl.Add(ne == Skip ? null : ne); }
                return nl;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && !(v is IDictionary))
            {
                object n;
                try { n = Activator.CreateInstance(type, true); } catch (MissingMethodException) { n = FormatterServices.GetUninitializedObject(type); }
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }
}
