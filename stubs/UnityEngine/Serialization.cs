// Stand-in for Unity's serialization: which fields are serialized, the values a new component's
// serialized fields get, Instantiate's copy of a hierarchy, and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Decides which fields count as serialized, fills a new object's null serialized fields with
    /// empty strings, empty collections and new objects, copies a GameObject tree for Instantiate
    /// with references remapped to the copies, and reads JSON into objects; Fields caches its
    /// reflection per type and gives the list the other three walk.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }

    static class Serialization
    {
        /// <summary>
        /// Nesting stops at 7 levels here, where Unity's serializer stops at 10.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes on a type, its base types' included.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (!fields.TryGetValue(type, out var list))
            {
                var all = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            && IsSerializable(f.FieldType, true)));
                }
                fields[type] = list = all.ToArray();
            }
            return list;
        }

        static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }
        static Type ElementType(Type type) { return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]; }

        static bool IsSerializable(Type type, bool collectionAllowed)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray && type.GetArrayRank() == 1 || IsList(type)) return collectionAllowed && IsSerializable(ElementType(type), false);
            return IsPlainSerializable(type);
        }

        static bool IsPlainSerializable(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsArray
                && !typeof(Delegate).IsAssignableFrom(type) && !(type.Namespace ?? "").StartsWith("System");
        }

        /// <summary>Gives null serialized fields what Unity gives them: "" for strings, empty collections, new [Serializable] objects.</summary>
        internal static void InitDefaults(object target, int depth)
        {
            foreach (var field in Fields(target.GetType()))
            {
                if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(field.FieldType)) continue;
                var value = NewDefault(field.FieldType, depth);
                if (value != null) field.SetValue(target, value);
            }
        }

        static object NewDefault(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type)) return Activator.CreateInstance(type);
            if (type.IsValueType || depth >= MaxDepth || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null) return null;
            var value = Activator.CreateInstance(type, true);
            InitDefaults(value, depth + 1);
            return value;
        }

        /// <summary>A copy of a serialized value: references into the copied hierarchy point at the copies.</summary>
        internal static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Object obj) return map.TryGetValue(obj, out var clone) ? clone : obj;
            if (type.IsArray || IsList(type))
            {
                var source = (IList)value;
                var elementType = ElementType(type);
                var copy = type.IsArray ? Array.CreateInstance(elementType, source.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < source.Count; i++)
                {
                    var element = Copy(source[i], elementType, map, depth);
                    if (type.IsArray) copy[i] = element; else copy.Add(element);
                }
                return copy;
            }
            if (type.IsValueType || depth >= MaxDepth) return value;
            var result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var field in Fields(source.GetType())) field.SetValue(target, Copy(field.GetValue(source), field.FieldType, map, depth));
        }

        /// <summary>Reads a JSON value into a field of the given type, by JsonUtility's rules.</summary>
        internal static object FromJson(JsonElement json, Type type, int depth)
        {
            if (json.ValueKind == JsonValueKind.Null) return type == typeof(string) ? "" : NewDefault(type, depth);
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True;
            if (type.IsPrimitive || type.IsEnum)
            {
                var text = json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
                double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var number);
                return type.IsEnum ? Enum.ToObject(type, (int)number) : Convert.ChangeType(number, type);
            }
            if (type.IsArray || IsList(type))
            {
                var elementType = ElementType(type);
                var items = json.ValueKind == JsonValueKind.Array ? json.EnumerateArray().Select(e => FromJson(e, elementType, depth)).ToList() : new List<object>();
                var list = type.IsArray ? Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                }
                return list;
            }
            var result = NewDefault(type, depth);
            if (result == null || json.ValueKind != JsonValueKind.Object) return result;
            foreach (var field in Fields(type))
            {
                if (json.TryGetProperty(field.Name, out var member) && !typeof(Object).IsAssignableFrom(field.FieldType))
                    field.SetValue(result, FromJson(member, field.FieldType, depth + 1));
            }
            return result;
        }
    }

    static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                Serialization.CopyFields(pair.Key, pair.Value, map, 0);
            clone.transform.SetParent(parent);
            clone.isPrefab = false;
            if (parent == null && clone.activeInHierarchy) Engine.Propagate(clone, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { active = source.active, isPrefab = true };
            map[source] = clone;
            // Only scale, anchors and offsets are carried over, not the rotation or pivot that
            // Unity's Instantiate also copies.
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)clone.transform;
            to.localScale = from.localScale; to.anchorMin = from.anchorMin; to.anchorMax = from.anchorMax;
            to.offsetMin = from.offsetMin; to.offsetMax = from.offsetMax;
            map[from] = to;
            foreach (var component in source.components.Skip(1))
                map[component] = clone.Attach((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform);
            return clone;
        }
    }

    /// <summary>
    /// Only FromJson is given here, without Unity's ToJson or FromJsonOverwrite.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // A top-level array, list or primitive is read here, while Unity's JsonUtility accepts
            // only an object type and throws otherwise.
            using (var document = JsonDocument.Parse(json))
                return (T)Serialization.FromJson(document.RootElement, typeof(T), 0);
        }
    }
}
