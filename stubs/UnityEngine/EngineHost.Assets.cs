// The engine stand-in's Instantiate (a copy of the serialized fields, as Unity makes it) and Resources loading:
// prefab data (JSON) gives GameObject templates that are not in the world, text files give TextAssets, missing art a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Unity imports more text endings as TextAssets, such as .csv, .html, .htm, .yaml and
        /// .fnt; files with those endings are not found as text here.
        /// </summary>
        private static readonly string[] TextExtensions = { ".json", ".txt", ".xml", ".bytes" };
        private static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static GameObject _prefabRoot;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var component = original as Component;
            var source = original as GameObject ?? (component == null ? null : component.Owner);
            if (source == null)
            {
                return original.CloneAsset();
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var wasBuilding = _building;
            _building = true;
            var root = CopyTree(source, map);
            _building = wasBuilding;
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            if (!_building)
            {
                foreach (var node in Tree(root))
                {
                    node.Live = true;
                    Objects.Add(node);
                }
                Wake(root);
            }
            return component == null ? root : (Object)map[component];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveSelf(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.Components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.Owner = copy;
                copy.Components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.Children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Unity serializes public fields and [SerializeField] private ones, of types it can serialize.
        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (var t in chain)
            {
                foreach (var field in t.GetFields(AnyInstance))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                        && IsSerializable(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Nested containers such as List<List<int>> or a List of arrays count as
                // serializable here and get copied, though Unity does not serialize such
                // multilevel types.
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            // Any struct outside System passes here without [Serializable], which Unity requires
            // of custom structs as it does of classes.
            return !type.IsGenericType && !type.IsAbstract && !type.FullName.StartsWith("System.", StringComparison.Ordinal)
                && (type.IsValueType || (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)));
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (var field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null stays null here, even in a field of a [Serializable] class, which Unity's
            // copy fills with a new default instance.
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (depth > 7)
            {
                return null;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (var i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            var list = value as IList;
            if (list != null)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            var instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }

        internal static Object LoadResource(string path, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                var go = (GameObject)LoadResource(path, typeof(GameObject));
                return go.GetComponent(type);
            }
            var file = Path.Combine(ResourcesFolder, path);
            var asObject = type == typeof(Object);
            string key;
            Func<Object> make;
            var text = Array.Find(TextExtensions, e => File.Exists(file + e));
            if ((asObject || type == typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                key = "prefab|" + path;
                make = () => ReadPrefab(JObject.Parse(File.ReadAllText(file + ".prefab")), path, key);
            }
            else if ((asObject || type == typeof(TextAsset)) && text != null)
            {
                key = "text|" + path;
                make = () => new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file + text));
            }
            else if (type == typeof(TextAsset))
            {
                return null;
            }
            else
            {
                // Art that has no file: a blank placeholder. Untyped loads under Texture/ are textures, others GameObjects.
                if (asObject)
                {
                    // Unity's Resources.Load returns null for a path with no asset; here only
                    // TextAsset loads do, and other types get a placeholder that is cached under
                    // its key like a real asset.
                    type = path.StartsWith("Texture", StringComparison.OrdinalIgnoreCase) ? typeof(Texture2D) : typeof(GameObject);
                }
                key = type.FullName + "|" + path;
                var placeholderType = type;
                make = () => placeholderType == typeof(GameObject)
                    ? new GameObject(Path.GetFileName(path))
                    : Blank(placeholderType, Path.GetFileName(path));
            }
            Object asset;
            if (!_resources.TryGetValue(key, out asset))
            {
                var wasBuilding = _building;
                _building = true;
                try
                {
                    asset = make();
                }
                finally
                {
                    _building = wasBuilding;
                }
                _resources[key] = asset;
            }
            return asset;
        }

        private static Object Blank(Type type, string name)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // key: the Resources cache key of a prefab's root, set first so that the prefab may refer to itself.
        // A reference "./Child/Name" is to a child of the prefab's root; children are read before their parent's components.
        private static GameObject ReadPrefab(JObject data, string path, string key)
        {
            var go = new GameObject((string)data["name"] ?? Path.GetFileName(path));
            var outerRoot = _prefabRoot;
            if (key != null)
            {
                _resources[key] = go;
                _prefabRoot = go;
            }
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new ValueConverter() } });
            if (data["tag"] != null)
            {
                go.tag = (string)data["tag"];
            }
            if (data["layer"] != null)
            {
                go.layer = (int)data["layer"];
            }
            if (data["active"] != null)
            {
                go.SetActiveSelf((bool)data["active"]);
            }
            if (data["position"] != null)
            {
                go.transform.localPosition = data["position"].ToObject<Vector3>(serializer);
            }
            if (data["rotation"] != null)
            {
                go.transform.localRotation = data["rotation"].ToObject<Quaternion>(serializer);
            }
            if (data["scale"] != null)
            {
                go.transform.localScale = data["scale"].ToObject<Vector3>(serializer);
            }
            foreach (JObject child in (JArray)data["children"] ?? new JArray())
            {
                ReadPrefab(child, path, null).transform.SetParent(go.transform, false);
            }
            var claimed = new List<Component>();
            foreach (JObject entry in (JArray)data["components"] ?? new JArray())
            {
                var type = FindType((string)entry["type"]);
                if (type == null)
                {
                    Debug.LogError("Prefab " + path + ": no type " + entry["type"]);
                    continue;
                }
                var component = go.Components.Find(c => c.GetType() == type && !claimed.Contains(c)) ?? go.AddComponent(type);
                claimed.Add(component);
                foreach (var property in entry.Properties())
                {
                    if (property.Name != "type")
                    {
                        SetMember(component, property.Name, property.Value, serializer, path);
                    }
                }
            }
            _prefabRoot = outerRoot;
            return go;
        }

        private static void SetMember(object target, string name, JToken value, JsonSerializer serializer, string path)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, AnyInstance);
                if (field != null)
                {
                    field.SetValue(target, value.ToObject(field.FieldType, serializer));
                    return;
                }
                var property = t.GetProperty(name, AnyInstance);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(target, value.ToObject(property.PropertyType, serializer));
                    return;
                }
            }
            Debug.LogError("Prefab " + path + ": " + target.GetType().FullName + " has no field " + name);
        }

        private static Type FindType(string name)
        {
            Type type;
            if (_types.TryGetValue(name, out type))
            {
                return type;
            }
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var candidate in assembly.GetTypes())
                {
                    if (candidate.FullName == name || (type == null && candidate.Name == name))
                    {
                        type = candidate;
                    }
                }
            }
            _types[name] = type;
            return type;
        }

        // Prefab data values: vectors, quaternions (Euler angles) and colors as arrays or objects; engine objects as Resources paths.
        private sealed class ValueConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Vector2) || objectType == typeof(Vector3) || objectType == typeof(Quaternion)
                    || objectType == typeof(Color) || typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (typeof(Object).IsAssignableFrom(objectType))
                {
                    if (token.Type == JTokenType.Null)
                    {
                        return null;
                    }
                    var name = (string)token;
                    if (name.StartsWith("./", StringComparison.Ordinal))
                    {
                        var child = _prefabRoot.transform.Find(name.Substring(2));
                        return objectType == typeof(GameObject) || objectType == typeof(Object) ? (Object)child.gameObject : child.GetComponent(objectType);
                    }
                    return LoadResource(name, objectType);
                }
                var n = new float[] { 0f, 0f, 0f, 1f };
                var array = token as JArray;
                if (array != null)
                {
                    for (var i = 0; i < array.Count && i < 4; i++)
                    {
                        n[i] = (float)token[i];
                    }
                }
                else
                {
                    var names = objectType == typeof(Color) ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "z", "w" };
                    for (var i = 0; i < 4; i++)
                    {
                        n[i] = token[names[i]] == null ? n[i] : (float)token[names[i]];
                    }
                }
                if (objectType == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (objectType == typeof(Vector3))
                {
                    return new Vector3(n[0], n[1], n[2]);
                }
                if (objectType == typeof(Quaternion))
                {
                    return Quaternion.Euler(n[0], n[1], n[2]);
                }
                return new Color(n[0], n[1], n[2], n[3]);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
