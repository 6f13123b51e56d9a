// Stand-in for LitJson (the package registry does not serve it): JsonMapper reads JSON into a JsonData
// tree or into objects' public fields. JsonWriter and IJsonWrapper are bare, for the delegates in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public interface IJsonWrapper { }

    public class JsonWriter { }

    /// <summary>A JSON value: an array, an object (whose members can also be read by position), or a scalar.</summary>
    public class JsonData : IJsonWrapper
    {
        readonly List<JsonData> items;
        readonly List<string> keys;
        readonly string scalar;

        JsonData(List<JsonData> items, List<string> keys, string scalar) { this.items = items; this.keys = keys; this.scalar = scalar; }

        internal static JsonData From(JsonElement json)
        {
            switch (json.ValueKind)
            {
                case JsonValueKind.Null: return null;
                case JsonValueKind.Array: return new JsonData(json.EnumerateArray().Select(From).ToList(), null, null);
                case JsonValueKind.Object:
                    var members = json.EnumerateObject().ToList();
                    return new JsonData(members.Select(m => From(m.Value)).ToList(), members.Select(m => m.Name).ToList(), null);
                case JsonValueKind.String: return new JsonData(null, null, json.GetString());
                case JsonValueKind.True: return new JsonData(null, null, "True");
                case JsonValueKind.False: return new JsonData(null, null, "False");
                default: return new JsonData(null, null, json.GetRawText());
            }
        }

        public bool IsArray { get { return items != null && keys == null; } }
        public int Count { get { return items.Count; } }
        public JsonData this[int index] { get { return items[index]; } }
        /// <summary>
        /// In this stub a missing key gives null, unlike LitJson, which throws
        /// KeyNotFoundException.
        /// </summary>
        public JsonData this[string key] { get { int i = keys.IndexOf(key); return i < 0 ? null : items[i]; } }

        public static explicit operator int(JsonData data) { return (int)double.Parse(data.scalar, CultureInfo.InvariantCulture); }
        public override string ToString() { return scalar ?? (IsArray ? "JsonData array" : "JsonData object"); }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (var document = JsonDocument.Parse(json)) return JsonData.From(document.RootElement);
        }

        public static T ToObject<T>(string json)
        {
            using (var document = JsonDocument.Parse(json)) return (T)Read(document.RootElement, typeof(T));
        }

        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True;
            if (type.IsPrimitive)
            {
                var text = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
                return Convert.ChangeType(double.Parse(text, CultureInfo.InvariantCulture), type);
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var values = json.EnumerateArray().Select(e => Read(e, elementType)).ToList();
                var list = type.IsArray ? Array.CreateInstance(elementType, values.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < values.Count; i++)
                {
                    if (type.IsArray) list[i] = values[i]; else list.Add(values[i]);
                }
                return list;
            }
            var result = Activator.CreateInstance(type);
            foreach (var member in json.EnumerateObject())
            {
                // In this stub only public fields are filled, while LitJson also fills public
                // writable properties.
                var field = type.GetField(member.Name);
                if (field != null) field.SetValue(result, Read(member.Value, field.FieldType));
            }
            return result;
        }
    }
}
