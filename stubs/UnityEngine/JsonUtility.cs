// Stand-in for Unity's JsonUtility.ToJson: public (and [SerializeField]) fields, in declaration order, as Unity writes them.
#pragma warning disable SYSLIB0050 // the serialization markers are read as Unity reads them
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, 0);
            return sb.ToString();
        }

        static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            sb.Append('{');
            bool first = true;
            var chain = new System.Collections.Generic.List<Type>();
            for (Type t = obj.GetType(); t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!Writable(f.FieldType)) continue;
                    if (!first) sb.Append(',');
                    first = false;
                    sb.Append('"').Append(f.Name).Append("\":");
                    WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
                }
            sb.Append('}');
        }

        /// <summary>
        /// Any array or List field passes this test whatever its element type, so a jagged array or
        /// a list of lists is written here, while Unity's serializer skips nested containers.
        /// </summary>
        static bool Writable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
            || (t.IsValueType && t.Namespace == "UnityEngine") || typeof(Object).IsAssignableFrom(t)
            || ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System"));

        static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            switch (v)
            {
                case null:
                    if (t == typeof(string)) sb.Append("\"\"");
                    else if (t.IsArray || t.IsGenericType) sb.Append("[]");
                    else if (typeof(Object).IsAssignableFrom(t)) sb.Append("{\"instanceID\":0}");
                    else if (depth < 10) WriteObject(sb, Activator.CreateInstance(t), depth);
                    else sb.Append("{}");
                    return;
                case string s: WriteString(sb, s); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum e: sb.Append(Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture)); return;
                case float f: sb.Append(Number(f.ToString("R", CultureInfo.InvariantCulture))); return;
                case double d: sb.Append(Number(d.ToString("R", CultureInfo.InvariantCulture))); return;
                case Object o: sb.Append("{\"instanceID\":").Append(o.GetHashCode()).Append('}'); return;
                case IList list:
                    sb.Append('[');
                    Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) sb.Append(',');
                        WriteValue(sb, list[i], et, depth + 1);
                    }
                    sb.Append(']');
                    return;
            }
            if (t.IsPrimitive) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
            else if (depth < 10) WriteObject(sb, v, depth);
            else sb.Append("{}");
        }

        static string Number(string s) => s.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? s + ".0" : s;

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
