// Stand-in for Unity's serialization as far as Instantiate and prefabs need it: which fields an editor keeps
// (public or [SerializeField], of a serializable type), and Instantiate as a deep copy of a GameObject tree
// whose references inside the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity keeps for a component type: all fields of an engine type, else the public or
        /// [SerializeField] instance fields of a serializable type, base classes first.</summary>
        internal static FieldInfo[] FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
            {
                bool engineType = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields (names containing "<") are always skipped here,
                    // even when marked [field: SerializeField], which Unity does serialize.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.Name.Contains("<")) continue;
                    if (engineType || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)))
                        fields.Add(f);
                }
            }
            FieldInfo[] result = fields.ToArray();
            s_Fields[type] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()) && !t.GetElementType().IsArray;
            // A list passes whenever its element type passes, so List<List<T>> and List<T[]> count
            // as serializable here, while Unity skips lists whose elements are themselves lists or
            // arrays; arrays of arrays are refused just above.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !(t.Namespace ?? "").StartsWith("System.");
        }

        /// <summary>Copies a serialized value: containers and [Serializable] objects anew, references through the map.</summary>
        internal static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return Normalize(null, type, depth);
            if (value is Object o) return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (depth > 7) return null;
            if (type.IsArray)
            {
                Array src = (Array)value;
                Type et = type.GetElementType();
                Array dst = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(Copy(src.GetValue(i), et, map, depth + 1), i);
                return dst;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type et = type.GetGenericArguments()[0];
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in list) dst.Add(Copy(item, et, map, depth + 1));
                return dst;
            }
            if (type.Namespace == "UnityEngine" && type.IsValueType) return value;
            object copy = Create(value.GetType());
            foreach (FieldInfo f in SerializableClassFields(value.GetType()))
                f.SetValue(copy, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
            return copy;
        }

        /// <summary>What Unity makes of an empty serialized field: "" for a string, an empty array or list,
        /// a new [Serializable] object; references stay null.</summary>
        internal static object Normalize(object value, Type type, int depth)
        {
            if (value != null) return value;
            if (type == typeof(string)) return string.Empty;
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type) || depth > 7 || !type.IsClass) return null;
            object created = Create(type);
            foreach (FieldInfo f in SerializableClassFields(type))
                f.SetValue(created, Normalize(f.GetValue(created), f.FieldType, depth + 1));
            return created;
        }

        /// <summary>A new [Serializable] object as Unity makes one: by its parameterless constructor, or without
        /// running a constructor when it has none.</summary>
        private static object Create(Type type) =>
            type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);

        internal static IEnumerable<FieldInfo> SerializableClassFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        yield return f;
                }
            }
        }

        /// <summary>Normalizes every serialized field of every component in a tree, as loading a scene or prefab does.</summary>
        internal static void NormalizeTree(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                foreach (FieldInfo f in FieldsOf(c.GetType()))
                {
                    if (c.GetType().Namespace == "UnityEngine" && f.DeclaringType.Namespace == "UnityEngine") continue;
                    object v = f.GetValue(c);
                    if (v == null) f.SetValue(c, Normalize(null, f.FieldType, 0));
                }
            }
            foreach (Transform child in go.transform.m_Children) NormalizeTree(child.gameObject);
        }
    }

    internal static class Cloner
    {
        /// <summary>Unity's Instantiate: a deep copy of the object's GameObject tree, activated in the scene.</summary>
        internal static Object Instantiate(Object original, Transform parent, string cloneName)
        {
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            // Instantiating anything that is neither a GameObject nor a Component throws here,
            // whereas Unity's Instantiate also clones other Objects such as ScriptableObjects.
            if (srcRoot == null) throw new ArgumentException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(srcRoot, map);
            clone.name = cloneName ?? srcRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (!(pair.Key is Component src) || src is Transform) continue;
                Component dst = (Component)pair.Value;
                foreach (FieldInfo f in Serialization.FieldsOf(src.GetType()))
                    f.SetValue(dst, Serialization.Copy(f.GetValue(src), f.FieldType, map, 0));
            }
            Transform t = clone.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else
            {
                Transform s = srcRoot.transform;
                t.localPosition = s.position;
                t.localRotation = s.rotation;
                Engine.AddRoot(clone);
            }
            if (parent == null || parent.gameObject.m_InScene) Lifecycle.ActivateTree(new[] { clone });
            if (original is GameObject) return clone;
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, false);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                if (c is Behaviour sb) ((Behaviour)copy).m_Enabled = sb.m_Enabled;
                dst.m_Components.Add(copy);
                if (copy is Behaviour b) Lifecycle.Register(b);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children)
            {
                if (child.gameObject.m_Destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(childCopy.transform);
            }
            return dst;
        }
    }
}
