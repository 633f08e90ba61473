// Plain stand-in for the Unity engine (UnityEngine) on this machine, which cannot run Unity: Object (null semantics, Destroy, Instantiate, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        readonly int m_instanceId = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get => m_name;
            set => m_name = value ?? "";
        }

        public int GetInstanceID() => m_instanceId;

        // A destroyed object counts as null (Unity's overloaded operators).
        internal virtual bool IsAlive => !m_destroyed;

        public static bool operator ==(Object a, Object b) => !a ? !b : b && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && o.IsAlive;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive;
        public override int GetHashCode() => m_instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Only whole objects are destroyed here.
        public static void Destroy(GameObject obj, float t = 0f)
        {
            if (!(obj is null) && !obj.m_destroyed) Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(GameObject obj)
        {
            if (!(obj is null)) Engine.DestroyNow(obj);
        }

        // There is one scene and it is never unloaded, so nothing needs to be kept.
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindAll(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T)).Cast<T>().ToArray();
    }

    // Instantiate: deep copy of a hierarchy with Unity's serialization rules.
    static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        // A GameObject or a component (its object is cloned), placed at the original's world pose.
        internal static Object Instantiate(Object original)
        {
            if (original is null || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.suspend++;
            try
            {
                root = CloneTree(srcRoot, map);
                foreach (var pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map, 0);
                root.name = srcRoot.name + "(Clone)";
                root.transform.position = srcRoot.transform.position;
                root.transform.rotation = srcRoot.transform.rotation;
            }
            finally
            {
                Engine.suspend--;
            }
            Engine.FlushPending();
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            dst.activeSelf = src.activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
                if (!(c is Transform) && c.IsAlive) map[c] = dst.AddComponentRaw(c.GetType());
            foreach (Transform child in src.transform.m_children)
                CloneTree(child.gameObject, map).transform.AttachTo(dst.transform);
            return dst;
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out var cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return s_fields[type] = list.ToArray();
        }

        // What the serializer gives a script's fields left empty when it is added: empty strings,
        // arrays and lists, and a new object for a serializable class.
        internal static void FillDefaults(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(obj);
                if (t == typeof(string) || t.IsArray)
                {
                    if (value == null) f.SetValue(obj, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : "");
                }
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && depth < 10)
                {
                    if (value == null) f.SetValue(obj, value = Activator.CreateInstance(t, true));
                    if (!(value is IList)) FillDefaults(value, depth + 1);
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged arrays and lists of lists pass this check, unlike Unity, whose serializer
            // skips nested container types.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        // Like Unity, plain serializable objects nest at most 10 deep.
        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null string, array, list or plain serializable object stays null in the copy,
            // where Unity's serializer would give an empty string, an empty array or list, or a
            // new instance.
            if (value == null) return null;
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)value;
                var copy = (IList)Activator.CreateInstance(t, src.Count);
                foreach (object item in src) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (!IsSerializable(t) || depth >= 10) return null;
            object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
