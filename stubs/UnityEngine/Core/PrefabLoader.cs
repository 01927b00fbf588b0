// Stand-in for UnityEngine (Unity is not here): the reader of the plain-text assets behind Resources and
// AssetBundle (the engine's own asset format cannot be had). A prefab is one JSON object per GameObject:
//
//   { "name": "prefab_Props_Normal_01",          root default: the file / asset name
//     "active": true, "layer": 30, "tag": "Untagged",
//     "position": [x, y, z], "euler": [x, y, z], "scale": [x, y, z],     local; or "rotation": [x, y, z, w]
//     "components": [
//       { "type": "poserPropController", "enabled": true, "fields": { "propID": 3, "myParts": ["Body", "Body/Lid"] } },
//       { "type": "BoxCollider", "fields": { "center": [0, 1, 0], "size": [1, 2, 1] } },
//       { "type": "MeshRenderer", "fields": { "sharedMaterials": [ "res:Materials/red", { "colors": { "_Color": [1, 0, 0] } } ] } } ],
//     "children": [ { ...the same form... } ] }
//
// "type" is a class name (full, simple, or "Name, Assembly") from any loaded assembly, src's too. "fields"
// sets members by name: on the project's scripts only serialized fields (see Cloner.cs), on the stand-in
// engine/plugin types any field or settable property. Values, by the member's type:
//   numbers, strings, booleans; enums by name (or number); LayerMask by number;
//   Vector2/3/4, Color, Quaternion, Rect: an array of numbers passed to the constructor ([r, g, b] is an opaque
//     colour, a Quaternion of 3 numbers is Euler angles); other structs and [Serializable] classes: an
//     object of member values; arrays and List<T>: an array; Dictionary<string, T>: an object;
//   GameObject / Transform / component: a path inside the prefab: "" the root, "Body/Lid" a child path by
//     names from the root, "Body/Lid#MeshCollider" to name the component type; null for none;
//   other assets: "res:<path>" = Resources.Load(<path>) (a component of a loaded prefab if the member wants
//     one), "bundle:<asset>" = an asset of the same bundle, or an inline object: a Material { "name",
//     "colors", "floats", "textures", any material property } or { "type": "Mesh", ...members }.
// Scripts' serialized string, array, list and [Serializable] fields left out are filled as the engine's
// deserializer does (see Cloner.EmptyValue). Templates are assets: no message is ever sent to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        sealed class Context
        {
            internal GameObject root;
            internal AssetBundle bundle;
            internal string source;
        }

        // A Resources file by its kind (see Resources.cs).
        internal static Object LoadFile(string file, AssetBundle bundle)
        {
            string fileName = Path.GetFileName(file), lower = fileName.ToLowerInvariant();
            string stem = fileName.Substring(0, fileName.IndexOf('.'));
            var ctx = new Context { bundle = bundle, source = file };
            if (lower.EndsWith(".png"))
                return Texture(stem, File.ReadAllBytes(file));
            if (lower.EndsWith(".prefab.json") || lower.EndsWith(".mat.json") || lower.EndsWith(".asset.json"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                {
                    JsonElement e = doc.RootElement;
                    if (lower.EndsWith(".prefab.json"))
                        return BuildPrefab(e, stem, ctx);
                    Object o = Inline(e, lower.EndsWith(".mat.json") ? typeof(Material) : typeof(Object), ctx);
                    if (!e.TryGetProperty("name", out _))
                        o.name = stem;
                    return o;
                }
            }
            return new TextAsset(stem, File.ReadAllBytes(file));
        }

        internal static Object LoadBundleAsset(AssetBundle bundle, string key, JsonElement e)
        {
            string stem = Path.GetFileNameWithoutExtension(key), ext = Path.GetExtension(key);
            var ctx = new Context { bundle = bundle, source = bundle.name + ":" + key };
            if (ext == ".prefab")
                return BuildPrefab(e, stem, ctx);
            if (e.ValueKind == JsonValueKind.String)
            {
                if (ext == ".png")
                    return Texture(stem, System.Convert.FromBase64String(e.GetString()));
                return new TextAsset(stem, System.Text.Encoding.UTF8.GetBytes(e.GetString()));
            }
            Type kind = ext == ".mat" ? typeof(Material) : ext == ".controller" ? typeof(RuntimeAnimatorController) : typeof(Object);
            Object o = Inline(e, kind, ctx);
            if (!e.TryGetProperty("name", out _))
                o.name = stem;
            return o;
        }

        static Texture2D Texture(string name, byte[] png)
        {
            var t = new Texture2D(2, 2) { name = name };
            if (!t.LoadImage(png))
                Debug.LogWarning("Not a readable PNG: " + name);
            return t;
        }

        // ---- prefabs ----

        static GameObject BuildPrefab(JsonElement e, string name, Context ctx)
        {
            var pending = new List<(Component, JsonElement)>();
            GameObject root = BuildNode(e, null, name, pending, ctx);
            ctx.root = root;
            foreach ((Component c, JsonElement fields) in pending)
                foreach (JsonProperty p in fields.EnumerateObject())
                    SetMember(c, p.Name, p.Value, ctx);
            foreach (GameObject go in PlayerLoop.Subtree(root))
                foreach (Component c in go.m_Components)
                    if (c.GetType().Assembly != typeof(Object).Assembly)
                        Cloner.FillNulls(c, 0);
            return root;
        }

        static GameObject BuildNode(JsonElement e, Transform parent, string defaultName, List<(Component, JsonElement)> pending, Context ctx)
        {
            var go = new GameObject(Str(e, "name") ?? defaultName, true);
            if (e.TryGetProperty("active", out JsonElement a))
                go.m_Active = a.GetBoolean();
            if (e.TryGetProperty("layer", out JsonElement l))
                go.layer = l.GetInt32();
            go.tag = Str(e, "tag") ?? go.tag;
            Transform t = go.transform;
            if (e.TryGetProperty("position", out JsonElement pos))
                t.m_LocalPosition = (Vector3)Convert(pos, typeof(Vector3), ctx);
            if (e.TryGetProperty("euler", out JsonElement eu))
                t.m_LocalRotation = Quaternion.Euler((Vector3)Convert(eu, typeof(Vector3), ctx));
            if (e.TryGetProperty("rotation", out JsonElement rot))
                t.m_LocalRotation = (Quaternion)Convert(rot, typeof(Quaternion), ctx);
            if (e.TryGetProperty("scale", out JsonElement sc))
                t.m_LocalScale = (Vector3)Convert(sc, typeof(Vector3), ctx);
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = Str(ce, "type");
                    Type type = FindType(typeName);
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning("The referenced script (" + typeName + ") on '" + go.name + "' in " + ctx.source + " is missing");
                        continue;
                    }
                    Component c = go.AddComponentOnly(type);
                    if (c is Behaviour b && ce.TryGetProperty("enabled", out JsonElement en))
                        b.enabled = en.GetBoolean();
                    if (ce.TryGetProperty("fields", out JsonElement fields))
                        pending.Add((c, fields));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray())
                    BuildNode(ch, t, "GameObject", pending, ctx);
            return go;
        }

        static string Str(JsonElement e, string key) =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (types.TryGetValue(name, out Type t) && t != null)
                return t;
            t = Type.GetType(name, false);
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in asms)
                t = t ?? asm.GetType(name, false) ?? asm.GetType("UnityEngine." + name, false);
            if (t == null)
                foreach (Assembly asm in asms)
                {
                    Type[] all;
                    try { all = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { all = ex.Types.Where(x => x != null).ToArray(); }
                    t = all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x));
                    if (t != null)
                        break;
                }
            types[name] = t;
            return t;
        }

        // ---- members and values ----

        static void SetMember(object target, string name, JsonElement v, Context ctx)
        {
            Type type = target.GetType();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (target is Component && type.Assembly != typeof(Object).Assembly)
            {
                FieldInfo sf = Cloner.Fields(type).FirstOrDefault(f => f.Name == name);
                if (sf == null)
                    throw new InvalidDataException(ctx.source + ": " + type.Name + " has no serialized field '" + name + "'");
                sf.SetValue(target, Convert(v, sf.FieldType, ctx));
                return;
            }
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all | BindingFlags.DeclaredOnly);
                if (f != null && !f.IsInitOnly)
                {
                    f.SetValue(target, Convert(v, f.FieldType, ctx));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, all | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(v, p.PropertyType, ctx));
                    return;
                }
            }
            throw new InvalidDataException(ctx.source + ": " + type.Name + " has no member '" + name + "' to set");
        }

        static object Convert(JsonElement v, Type t, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool))
                return v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive)
                return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
                return Reference(v, t, ctx);
            if (t.IsArray)
            {
                JsonElement[] items = v.EnumerateArray().ToArray();
                Array arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    arr.SetValue(Convert(items[i], t.GetElementType(), ctx), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(Convert(item, t.GetGenericArguments()[0], ctx));
                return list;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>) && t.GetGenericArguments()[0] == typeof(string))
            {
                var dict = (IDictionary)Activator.CreateInstance(t);
                foreach (JsonProperty p in v.EnumerateObject())
                    dict[p.Name] = Convert(p.Value, t.GetGenericArguments()[1], ctx);
                return dict;
            }
            if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                if (t == typeof(Quaternion) && n.Length == 3)
                    return Quaternion.Euler(n[0], n[1], n[2]);
                ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c =>
                    c.GetParameters().Length == n.Length && c.GetParameters().All(p => p.ParameterType == typeof(float)));
                if (ctor != null)
                    return ctor.Invoke(n.Cast<object>().ToArray());
            }
            if (v.ValueKind == JsonValueKind.Number && t.IsValueType)
            {
                MethodInfo op = t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                    m.Name == "op_Implicit" && m.ReturnType == t && m.GetParameters()[0].ParameterType == typeof(int));
                if (op != null)
                    return op.Invoke(null, new object[] { v.GetInt32() });
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = Activator.CreateInstance(t, true);
                foreach (JsonProperty p in v.EnumerateObject())
                    SetMember(o, p.Name, p.Value, ctx);
                return o;
            }
            throw new InvalidDataException(ctx.source + ": cannot read " + v.GetRawText() + " as " + t.Name);
        }

        static Object Reference(JsonElement v, Type t, Context ctx)
        {
            if (v.ValueKind == JsonValueKind.Object)
                return Inline(v, t, ctx);
            string s = v.GetString();
            if (s.StartsWith("res:"))
                return Adapt(Resources.Load(s.Substring(4)), t) ?? Missing(s, t, ctx);
            if (s.StartsWith("bundle:"))
                return Adapt(ctx.bundle?.LoadAsset(s.Substring(7)), t) ?? Missing(s, t, ctx);
            string path = s, typeName = null;
            int hash = s.IndexOf('#');
            if (hash >= 0)
            {
                path = s.Substring(0, hash);
                typeName = s.Substring(hash + 1);
            }
            if (ctx.root == null)
                throw new InvalidDataException(ctx.source + ": a path ('" + s + "') is only read inside a prefab");
            Transform node = ctx.root.transform;
            if (path != "" && path != ".")
                foreach (string part in path.Split('/'))
                {
                    node = node.m_Children.FirstOrDefault(c => c.name == part);
                    if (node == null)
                        throw new InvalidDataException(ctx.source + ": no object '" + path + "' in prefab '" + ctx.root.name + "'");
                }
            Object found = typeName != null ? node.gameObject.GetComponent(FindType(typeName)) : Adapt(node.gameObject, t);
            return t.IsInstanceOfType(found) ? found : Missing(s, t, ctx);
        }

        static Object Missing(string s, Type t, Context ctx) =>
            throw new InvalidDataException(ctx.source + ": '" + s + "' does not give a " + t.Name);

        // The object itself if it is a t, else the t on it when it is a GameObject (or a component's object).
        internal static Object Adapt(Object o, Type t)
        {
            if (o == null || t.IsInstanceOfType(o))
                return o;
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go == null)
                return null;
            if (t == typeof(GameObject))
                return go;
            return typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : null;
        }

        // An asset written in place: a Material, or { "type": ..., members }.
        static Object Inline(JsonElement e, Type t, Context ctx)
        {
            string typeName = Str(e, "type");
            Type type = typeName != null ? FindType(typeName) : t;
            if (type == null || !t.IsAssignableFrom(type) || type == typeof(Object) || type.IsAbstract)
                throw new InvalidDataException(ctx.source + ": cannot make a " + (typeName ?? t.Name) + " here");
            Object o = type == typeof(Material) ? new Material(Str(e, "name") ?? "") : (Object)Activator.CreateInstance(type, true);
            var m = o as Material;
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type")
                    continue;
                if (m != null && p.Name == "colors")
                    foreach (JsonProperty c in p.Value.EnumerateObject())
                        m.SetColor(c.Name, (Color)Convert(c.Value, typeof(Color), ctx));
                else if (m != null && p.Name == "floats")
                    foreach (JsonProperty c in p.Value.EnumerateObject())
                        m.SetFloat(c.Name, c.Value.GetSingle());
                else if (m != null && p.Name == "textures")
                    foreach (JsonProperty c in p.Value.EnumerateObject())
                        m.SetTexture(c.Name, (Texture)Convert(c.Value, typeof(Texture), ctx));
                else
                    SetMember(o, p.Name, p.Value, ctx);
            }
            return o;
        }
    }
}
