// Stand-in for the MiniJSON library (MiniJSON.Json):
// objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers
// double. Hands on to System.Text.Json. Own code.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try { using (var doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var i in e.EnumerateArray()) l.Add(Convert(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var sb = new StringBuilder();
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object o)
        {
            switch (o)
            {
                case null: sb.Append("null"); break;
                case string s: sb.Append(JsonSerializer.Serialize(s)); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case char c: sb.Append(JsonSerializer.Serialize(c.ToString())); break;
                // Enums are written as their number, where MiniJSON writes such a value as the
                // string of its name.
                case System.Enum en: sb.Append(System.Convert.ToInt64(en)); break;
                case IDictionary dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (DictionaryEntry p in dict)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        sb.Append(JsonSerializer.Serialize(p.Key.ToString())).Append(':');
                        Write(sb, p.Value);
                    }
                    sb.Append('}');
                    break;
                // Any enumerable becomes a JSON array here, where MiniJSON treats only IList that
                // way and writes other values as strings.
                case IEnumerable list:
                    sb.Append('[');
                    bool f = true;
                    foreach (var i in list) { if (!f) sb.Append(','); f = false; Write(sb, i); }
                    sb.Append(']');
                    break;
                case float fl: sb.Append(fl.ToString("R", CultureInfo.InvariantCulture)); break;
                case double db: sb.Append(db.ToString("R", CultureInfo.InvariantCulture)); break;
                case System.IConvertible num when o.GetType().IsPrimitive || o is decimal:
                    sb.Append(num.ToString(CultureInfo.InvariantCulture)); break;
                default: sb.Append(JsonSerializer.Serialize(o.ToString())); break;
            }
        }
    }
}

namespace SimpleJSON
{
    // The scripts import this namespace but call none of its members.
    internal static class Unused { }
}
