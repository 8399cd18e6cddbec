// Part of the plain stand-in for the Unity engine: what Unity's serializer does here, plainly.
// Builds object trees (scene descriptions and .prefab files) and .asset ScriptableObjects from JSON,
// fills serialized fields, gives blank placeholders to missing engine references, and copies object
// trees for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static JsonElement Parse(string text)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(text, options)) return doc.RootElement.Clone();
        }

        // ---- object trees ----

        // Builds the tree as a template: every object and component exists and is filled before any
        // lifecycle call (Host.GoLive makes it live; a prefab stays a template).
        internal static GameObject BuildTree(JsonElement tree, string defaultName)
        {
            var built = new List<(Component, JsonElement)>();
            GameObject root = BuildNode(tree, null, built, defaultName);
            var explicitNull = new HashSet<(object, string)>();
            foreach (var (c, json) in built) Fill(c, json, root, explicitNull);
            foreach (var (c, _) in built)
                if (c.GetType().Assembly != s_Engine) AddPlaceholders(c, c.m_GameObject, explicitNull, 0);
            return root;
        }

        static GameObject BuildNode(JsonElement json, Transform parent, List<(Component, JsonElement)> built, string defaultName)
        {
            string name = json.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            var go = new GameObject(name, true);
            if (json.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            if (json.TryGetProperty("tag", out JsonElement t)) go.tag = t.GetString();
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            if (json.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement comp in comps.EnumerateArray())
                {
                    string cls = comp.TryGetProperty("class", out JsonElement c) ? c.GetString() : null;
                    Type type = cls == null ? null : Host.FindType(cls, typeof(Component), true);
                    if (type == null) { Debug.LogWarning("Object tree '" + name + "': no component class '" + cls + "'"); continue; }
                    Component component = Host.AddComponent(go, type);
                    if ((object)component != null) built.Add((component, comp));
                }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildNode(child, go.m_Transform, built, "GameObject");
            return go;
        }

        internal static void FillAsset(ScriptableObject asset, JsonElement json)
        {
            var explicitNull = new HashSet<(object, string)>();
            Fill(asset, json, null, explicitNull);
            AddPlaceholders(asset, null, explicitNull, 0);
        }

        // ---- field filling ----

        static void Fill(object target, JsonElement json, GameObject root, HashSet<(object, string)> explicitNull)
        {
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "class") continue;
                MemberInfo member = FindMember(target.GetType(), p.Name);
                if (member == null) { Debug.LogWarning(target.GetType().Name + " has no serialized field '" + p.Name + "'"); continue; }
                Type type = member is FieldInfo f ? f.FieldType : ((PropertyInfo)member).PropertyType;
                if (p.Value.ValueKind == JsonValueKind.Null) explicitNull.Add((target, p.Name));
                object value;
                try { value = Convert(p.Value, type, root, explicitNull); }
                catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException || e is OverflowException)
                {
                    Debug.LogWarning(target.GetType().Name + "." + p.Name + ": cannot read " + p.Value.GetRawText() + " as " + type.Name);
                    continue;
                }
                if (member is FieldInfo field) field.SetValue(target, value); else ((PropertyInfo)member).SetValue(target, value);
            }
        }

        // A serialized field of the game's classes, or any field or settable property of the stand-in's.
        static MemberInfo FindMember(Type type, string key)
        {
            for (Type k = type; k != null && k != typeof(object); k = k.BaseType)
            {
                bool engine = k.Assembly == s_Engine;
                if (engine)
                {
                    PropertyInfo prop = k.GetProperty(key, Declared);
                    if (prop != null && prop.CanWrite && prop.GetIndexParameters().Length == 0) return prop;
                }
                FieldInfo f = k.GetField(key, Declared);
                if (f != null && (engine ? !f.IsStatic : IsSerialized(f))) return f;
            }
            return null;
        }

        static bool NonSerialized(FieldInfo f) { return f.IsDefined(typeof(NonSerializedAttribute), false); }

        static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !NonSerialized(f)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static object Convert(JsonElement v, Type type, GameObject root, HashSet<(object, string)> explicitNull)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
            if (type.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type == typeof(char)) return v.GetString()[0];
            if (type.IsPrimitive || type == typeof(decimal))
            {
                object number = v.ValueKind == JsonValueKind.String
                    ? double.Parse(v.GetString(), CultureInfo.InvariantCulture)
                    : type == typeof(float) || type == typeof(double) ? v.GetDouble() : (object)v.GetDecimal();
                return System.Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(type)) return Event(v, type, root);
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(e, items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], e, root, explicitNull), i);
                return array;
            }
            if (IsList(type))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, type.GetGenericArguments()[0], root, explicitNull));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false)))
            {
                object instance = New(type);
                Fill(instance, v, root, explicitNull);
                return instance;
            }
            throw new InvalidOperationException("not a serializable type");
        }

        // "#" is the tree root, "#A/B" a path below it; any other string is a Resources path.
        static Object Reference(string s, Type type, GameObject root)
        {
            if (s == null) return null;
            if (!s.StartsWith("#")) return Resources.Load(s, type);
            GameObject go = root;
            foreach (string part in s.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Transform next = (object)go == null ? null : go.m_Transform.m_Children.FirstOrDefault(c => c.m_GameObject.m_Name == part);
                go = next?.m_GameObject;
            }
            if ((object)go == null) { Debug.LogWarning("Object tree: no object at '" + s + "'"); return null; }
            if (type.IsAssignableFrom(typeof(GameObject))) return go;
            return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        // An event's persistent calls: [ { "target": "#A/B", "method": "Name", "argument": value } ], the
        // method taken from the first component of the target object that has it; "argument" is optional.
        static object Event(JsonElement v, Type type, GameObject root)
        {
            var e = (Events.UnityEventBase)New(type);
            foreach (JsonElement call in v.EnumerateArray())
            {
                var go = (GameObject)Reference(call.GetProperty("target").GetString(), typeof(GameObject), root);
                string method = call.GetProperty("method").GetString();
                Component target = (object)go == null ? null
                    : go.m_Components.FirstOrDefault(c => c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public) != null);
                if ((object)target == null) { Debug.LogWarning("Object tree: no method '" + method + "' at '" + call.GetProperty("target").GetString() + "'"); continue; }
                var pc = new Events.PersistentCall { m_Target = target, m_MethodName = method };
                ParameterInfo[] parameters = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public).GetParameters();
                if (call.TryGetProperty("argument", out JsonElement arg) && parameters.Length == 1)
                    pc.m_Argument = Convert(arg, parameters[0].ParameterType, root, new HashSet<(object, string)>());
                e.m_PersistentCalls.Add(pc);
            }
            return e;
        }

        // ---- placeholders ----

        // Still-null engine references of the game's serialized fields get blank stand-ins; null
        // arrays and lists become empty; null nested serializable classes become new instances.
        static void AddPlaceholders(object target, GameObject owner, HashSet<(object, string)> explicitNull, int depth)
        {
            for (Type k = target.GetType(); k != null && k.Assembly != s_Engine; k = k.BaseType)
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if (!IsSerialized(f) || explicitNull.Contains((target, f.Name))) continue;
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        value = Placeholder(f.FieldType, f.Name, owner, explicitNull, depth);
                        if (value != null) f.SetValue(target, value);
                    }
                    else if (depth < 7 && !(value is Object) && !f.FieldType.IsValueType && f.FieldType.Assembly != s_Engine
                        && f.FieldType.IsDefined(typeof(SerializableAttribute), false) && !IsList(f.FieldType) && !f.FieldType.IsArray)
                        AddPlaceholders(value, owner, explicitNull, depth + 1);
                }
        }

        static object Placeholder(Type type, string name, GameObject owner, HashSet<(object, string)> explicitNull, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type)) return Activator.CreateInstance(type);
            if (type.Assembly == s_Engine && typeof(Object).IsAssignableFrom(type))
            {
                // Unity leaves a null texture, sprite or other art reference null. Here the field
                // gets a blank object named after the field.
                if (Resources.IsArt(type)) return Resources.Blank(type, name);
                if ((object)owner == null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) || type.IsAbstract) return null;
                // Unity leaves an unassigned GameObject or Component field null. Here a child
                // object named after the field is added under the owner, and the field gets that
                // object, its Transform or a new component of the field's type.
                var child = new GameObject(name, owner.m_Template);
                child.m_Transform.m_Parent = owner.m_Transform;
                owner.m_Transform.m_Children.Add(child.m_Transform);
                if (type == typeof(GameObject)) return child;
                return typeof(Transform).IsAssignableFrom(type) ? child.m_Transform : Host.AddComponent(child, type);
            }
            if (type.Assembly != s_Engine && depth < 7 && !type.IsValueType && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
                && type.IsDefined(typeof(SerializableAttribute), false))
            {
                object instance = New(type);
                AddPlaceholders(instance, owner, explicitNull, depth + 1);
                return instance;
            }
            return null;
        }

        static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        static object New(Type type)
        {
            return type.IsValueType || type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if ((object)source == null)
            {
                var asset = (Object)New(original.GetType());
                CopyFields(original, asset, new Dictionary<Object, Object>(), 0);
                asset.m_Name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyNode(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(pair.Key, pair.Value, map, 0);
            copy.m_Name = source.m_Name + "(Clone)";
            copy.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
            copy.m_Transform.m_LocalRotation = position.HasValue ? rotation : source.m_Transform.rotation;
            copy.m_Scene = Host.s_ActiveScene;
            Host.GoLive(copy);
            return map[original];
        }

        static GameObject CopyNode(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_Name, true) { m_ActiveSelf = source.m_ActiveSelf, tag = source.tag, layer = source.layer };
            RectTransform s = source.m_Transform, t = go.m_Transform;
            t.m_LocalPosition = s.m_LocalPosition;
            t.m_LocalRotation = s.m_LocalRotation;
            t.m_LocalScale = s.m_LocalScale;
            t.sizeDelta = s.sizeDelta;
            t.offsetMin = s.offsetMin;
            t.offsetMax = s.offsetMax;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in s.m_Children) CopyNode(child.m_GameObject, t, map);
            return go;
        }

        // Copies what Unity serializes: the game's serialized fields and the stand-in's own fields
        // (but not [NonSerialized] runtime state such as event listeners).
        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            for (Type k = source.GetType(); k != null && k != typeof(object) && k != typeof(Object) && k != typeof(Component)
                && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(ScriptableObject); k = k.BaseType)
            {
                bool engine = k.Assembly == s_Engine;
                foreach (FieldInfo f in k.GetFields(Declared))
                {
                    if (engine ? f.IsStatic || NonSerialized(f) || f.IsInitOnly : !IsSerialized(f) || !IsSerializable(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Assembly == s_Engine) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal || depth > 10) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (t.IsValueType && t.Assembly == s_Engine) return value;
            if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = New(t);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
