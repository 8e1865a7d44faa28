// 替身: UnityEngine.JsonUtility (Unity 的规则: [Serializable] 类型的 public 与 [SerializeField] 字段, 嵌套类, List<T> 与数组;
// 不含属性与字典; ISerializationCallbackReceiver 照调)。解析交给 LitJson; JsonCodec 也供 SaveGame 替身使用 (那里含字典与 DateTime)。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using LitJson;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// A top-level string, number, list or array is written here as that JSON value; Unity
        /// serializes only objects at the top level and gives "{}" for these.
        /// </summary>
        public static string ToJson(object obj) { return obj == null ? "" : JsonCodec.Write(obj, true); }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonCodec.Read(json, type, true);
        }
    }

    internal static class JsonCodec
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static string Write(object o, bool unity)
        {
            var sb = new StringBuilder();
            WriteValue(sb, o, o.GetType(), unity, 0);
            return sb.ToString();
        }
        internal static object Read(string json, Type type, bool unity)
        {
            return ReadValue(JsonMapper.ToObject(json), type, unity);
        }

        /// <summary>unity: 只取 Unity 会序列化的字段; 否则 (存档) 取所有 public 字段与 [SerializeField] 字段。</summary>
        static IEnumerable<FieldInfo> Fields(Type t, bool unity)
        {
            return Placeholders.Fields(t).Where(f => Placeholders.IsSerialized(f) && (!unity || Supported(f.FieldType)));
        }
        static bool Supported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !IsList(t.GetElementType()) && Supported(t.GetElementType());
            if (IsList(t)) { var e = t.GetGenericArguments()[0]; return !IsList(e) && Supported(e); }
            // Fields typed as a UnityEngine.Object are left out of the JSON here, while Unity
            // writes such a reference as an object holding its instance ID.
            if (typeof(Object).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t) || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(DateTime) && t != typeof(decimal);
        }
        static bool IsList(Type t) { return t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static void WriteValue(StringBuilder sb, object v, Type t, bool unity, int depth)
        {
            if (v == null)
            {
                if (unity && t == typeof(string)) sb.Append("\"\"");
                else if (unity && IsList(t)) sb.Append("[]");
                else if (unity && depth < 8 && !t.IsAbstract && t != typeof(object)) WriteValue(sb, New(t), t, unity, depth);
                else sb.Append("null");
                return;
            }
            t = v.GetType();
            if (v is string s) { Quote(sb, s); return; }
            if (v is bool b) { sb.Append(b ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(Inv)); return; }
            if (v is float f) { sb.Append(f.ToString("R", Inv)); return; }
            if (v is double d) { sb.Append(d.ToString("R", Inv)); return; }
            if (t.IsPrimitive || v is decimal) { sb.Append(Convert.ToString(v, Inv)); return; }
            if (v is DateTime dt) { Quote(sb, dt.ToString("o", Inv)); return; }
            if (v is IDictionary dict)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in dict)
                {
                    if (!first) sb.Append(','); first = false;
                    Quote(sb, Convert.ToString(e.Key, Inv)); sb.Append(':');
                    WriteValue(sb, e.Value, t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object), unity, depth + 1);
                }
                sb.Append('}');
                return;
            }
            if (v is IList list)
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); WriteValue(sb, list[i], et, unity, depth + 1); }
                sb.Append(']');
                return;
            }
            (v as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            sb.Append('{');
            bool firstField = true;
            foreach (var fi in Fields(t, unity))
            {
                if (!firstField) sb.Append(','); firstField = false;
                Quote(sb, fi.Name); sb.Append(':');
                WriteValue(sb, fi.GetValue(v), fi.FieldType, unity, depth + 1);
            }
            sb.Append('}');
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (var c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default: if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                }
            }
            sb.Append('"');
        }

        static object New(Type t)
        {
            if (t == typeof(string)) return "";
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
        }

        static object Raw(JsonData d)
        {
            switch (d.GetJsonType())
            {
                case JsonType.Int: return (int)d;
                case JsonType.Long: return (long)d;
                case JsonType.Double: return (double)d;
                case JsonType.Boolean: return (bool)d;
                case JsonType.String: return (string)d;
                default: return null;
            }
        }

        static object ReadValue(JsonData d, Type t, bool unity)
        {
            if (d == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return d.IsString ? (string)d : d.ToString();
            if (t.IsEnum) { var r = Raw(d); return r is string rs ? Enum.Parse(t, rs) : Enum.ToObject(t, Convert.ToInt64(r, Inv)); }
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(Raw(d), t, Inv);
            if (t == typeof(DateTime)) return DateTime.Parse((string)d, Inv, DateTimeStyles.RoundtripKind);
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var a = Array.CreateInstance(et, d.IsArray ? d.Count : 0);
                for (int i = 0; i < a.Length; i++) a.SetValue(ReadValue(d[i], et, unity), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                var et = t.GetGenericArguments()[0];
                if (d.IsArray) for (int i = 0; i < d.Count; i++) l.Add(ReadValue(d[i], et, unity));
                return l;
            }
            if (typeof(IDictionary).IsAssignableFrom(t) && t.IsGenericType)
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                var kt = t.GetGenericArguments()[0]; var vt = t.GetGenericArguments()[1];
                if (d.IsObject)
                    foreach (var k in d.Keys)
                        dict[kt.IsEnum ? Enum.Parse(kt, k) : Convert.ChangeType(k, kt, Inv)] = ReadValue(d[k], vt, unity);
                return dict;
            }
            if (!d.IsObject) return null;
            var o = New(t);
            foreach (var f in Fields(t, unity))
                if (d.ContainsKey(f.Name)) f.SetValue(o, ReadValue(d[f.Name], f.FieldType, unity));
            (o as ISerializationCallbackReceiver)?.OnAfterDeserialize();
            return o;
        }
    }
}
