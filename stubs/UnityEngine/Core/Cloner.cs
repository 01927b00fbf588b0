// Stand-in for UnityEngine (Unity is not here): Object.Instantiate. A GameObject (or a component's
// GameObject) is copied with its children and components; the copy's fields are copied the way the engine's
// serializer does: for the project's scripts only the serialized fields (public, or marked SerializeField,
// and not NonSerialized, of a serializable type: primitives, enums, strings, engine structs, Object
// references, arrays and List<T> of those, [Serializable] classes); the others keep the values a new
// instance starts with. Stand-in engine/plugin components (this assembly) have all their fields copied.
// References to objects inside the copied hierarchy point at the copy's parts, in lists and arrays too;
// references to anything else (materials, meshes, textures, outside objects) are shared. As after the
// engine's deserialization, a serialized string, array, list or [Serializable] class field is never null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
                return original is Material mat ? new Material(mat) { name = mat.name + "(Clone)" } : original.ShallowCopy();

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            Transform st = src.transform, ct = copy.transform;
            ct.m_LocalPosition = st.position;
            ct.m_LocalRotation = st.rotation;
            ct.m_LocalScale = st.m_LocalScale;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component c && !(c is Transform))
                    CopyFields(c, kv.Value, map);
            PlayerLoop.AddLiveTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag };
            go.m_Active = src.m_Active;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed)
                    continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)nc).enabled = b.enabled;
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
                CopyTree(child.m_GameObject, t, map);
            return go;
        }

        // The fields the copy takes over: everything below Component/Behaviour/MonoBehaviour.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (all || IsSerialized(f))
                        list.Add(f);
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                return false;
            bool marked = false;
            foreach (object a in f.GetCustomAttributes(false))
                if (a.GetType().Name == "SerializeField")
                    marked = true;
            return (f.IsPublic || marked) && IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            if (t.IsValueType)
                return t.Namespace == "UnityEngine" || Marked(t);
            return Marked(t) && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                   && !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            Type type = src.GetType();
            bool scriptObject = src is Component;
            foreach (FieldInfo f in scriptObject ? Fields(type) : PlainFields(type))
            {
                object v = CopyValue(f.GetValue(src), map, 0);
                if (v == null && scriptObject && f.DeclaringType.Assembly != engine)
                    v = EmptyValue(f.FieldType, 0);
                f.SetValue(dst, v);
            }
        }

        // A [Serializable] class's fields: public and SerializeField ones (all of them for the stand-ins).
        static IEnumerable<FieldInfo> PlainFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || IsSerialized(f))
                        yield return f;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object m) ? m : o;
                case string _:
                    return v;
                case Array a:
                {
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return na;
                }
                case Delegate _:
                    return v;
            }
            Type t = v.GetType();
            if (t.IsValueType)
                return v;
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in list)
                    nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict)
                    nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                return nd;
            }
            if (Marked(t) && depth < 8 && !(v is IEnumerable))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo f in PlainFields(t))
                    f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        // What the engine's deserializer puts in a null serialized field: "", an empty array or list, or a
        // new [Serializable] object (whose own fields get the same treatment); Object references stay null.
        internal static object EmptyValue(Type t, int depth)
        {
            if (t == typeof(string))
                return "";
            if (t.IsArray)
                return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t) || t.IsValueType || depth > 6 || !IsSerializableType(t, true))
                return null;
            object n = Activator.CreateInstance(t, true);
            if (!(n is IList))
                FillNulls(n, depth + 1);
            return n;
        }

        internal static void FillNulls(object o, int depth)
        {
            IEnumerable<FieldInfo> fields = o is Component ? Fields(o.GetType()) : PlainFields(o.GetType());
            foreach (FieldInfo f in fields)
                if (f.DeclaringType.Assembly != engine && f.GetValue(o) == null)
                    f.SetValue(o, EmptyValue(f.FieldType, depth));
        }
    }
}
