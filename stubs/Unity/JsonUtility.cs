// Stands in for the Unity engine: JsonUtility (the fields Unity serializes: public or [SerializeField], not static,
// not [NonSerialized]; objects, arrays, lists, enums as numbers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var r = obj as ISerializationCallbackReceiver;
            if (r != null)
                r.OnBeforeSerialize();
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            if (!prettyPrint)
                return sb.ToString();
            using (JsonDocument doc = JsonDocument.Parse(sb.ToString()))
                return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Activator.CreateInstance(type, true);
            return Overwrite(json, obj);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { Overwrite(json, objectToOverwrite); }

        static object Overwrite(string json, object obj)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                obj = ReadInto(doc.RootElement, obj);
            var r = obj as ISerializationCallbackReceiver;
            if (r != null)
                r.OnAfterDeserialize();
            return obj;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Insert(0, f);
            return list;
        }

        static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (!first)
                    sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type type)
        {
            if (v == null)
            {
                if (type == typeof(string))
                    sb.Append("\"\"");
                else if (type.IsArray || typeof(IList).IsAssignableFrom(type))
                    sb.Append("[]");
                else if (typeof(Object).IsAssignableFrom(type))
                    sb.Append("{\"instanceID\":0}");
                else
                    sb.Append("{}");
                return;
            }
            if (v is string)
                WriteString(sb, (string)v);
            else if (v is bool)
                sb.Append((bool)v ? "true" : "false");
            else if (v is Enum)
                sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (v is float || v is double || v is decimal)
                sb.Append(Convert.ToDouble(v, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
            else if (v.GetType().IsPrimitive)
                sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (v is Object)
                sb.Append("{\"instanceID\":").Append(((Object)v).GetInstanceID()).Append('}');
            else if (v is IList)
            {
                // Elements go through WriteValue again, so an array or list whose elements are
                // themselves arrays or lists comes out nested, unlike Unity, which leaves such
                // fields out; Read likewise fills them back in.
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                sb.Append('[');
                bool first = true;
                foreach (object item in (IList)v)
                {
                    if (!first)
                        sb.Append(',');
                    first = false;
                    WriteValue(sb, item, element);
                }
                sb.Append(']');
            }
            else
                WriteObject(sb, v);
        }

        static void WriteString(StringBuilder sb, string s) { sb.Append(JsonSerializer.Serialize(s)); }

        static object ReadInto(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object)
                return obj;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v))
                    continue;
                object current = f.GetValue(obj);
                f.SetValue(obj, Read(v, f.FieldType, current));
            }
            return obj;
        }

        static object Read(JsonElement v, Type type, object current)
        {
            if (type == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
            if (type == typeof(bool))
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum)
                return Enum.ToObject(type, v.ValueKind == JsonValueKind.Number ? v.GetInt64() : 0);
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(v.ValueKind == JsonValueKind.Number ? (object)v.GetDouble() : 0, type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type))
                return current;
            if (type.IsArray)
            {
                Type el = type.GetElementType();
                if (v.ValueKind != JsonValueKind.Array)
                    return Array.CreateInstance(el, 0);
                var a = Array.CreateInstance(el, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                    a.SetValue(Read(item, el, null), i++);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type el = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement item in v.EnumerateArray())
                        list.Add(Read(item, el, null));
                return list;
            }
            if (type.IsAbstract || type.IsInterface)
                return current;
            object target = current ?? Activator.CreateInstance(type, true);
            return ReadInto(v, target);
        }
    }
}
