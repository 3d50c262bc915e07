// Stand-in for the Unity engine's Object: identity, destroyed-equals-null, Instantiate's clone, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class Header : Attribute
    {
        /// <summary>
        /// The header text is discarded in this stub; Unity keeps it in the attribute's header
        /// field.
        /// </summary>
        public Header(string header) { }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the name is returned here, while Unity's Object.ToString adds the type in
        /// parentheses after the name.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Cloner.Instantiate(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Cloner.Instantiate(original, parent, true, position, rotation);
        }

        // Destruction happens at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            EngineLoop.QueueDestroy(obj, 0f);
        }

        public static void Destroy(Object obj, float delay)
        {
            EngineLoop.QueueDestroy(obj, delay);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                go.transform.root.gameObject.persistent = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T), false);
            return found.Length > 0 ? (T)found[0] : null;
        }

        // Scene objects only, in the order they were made; assets (prefabs) are never found.
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (!go.destroyed && go.InScene && (includeInactive || go.activeInHierarchy))
                {
                    // Only components are matched, so a search for GameObject or ScriptableObject
                    // gives an empty array here, whereas Unity also returns loaded objects of
                    // those types.
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c) && !c.destroyed)
                        {
                            list.Add(c);
                        }
                    }
                }
            }
            return list.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Only the parameterless constructor runs here; Unity's CreateInstance also calls
            // Awake and OnEnable on the new instance and does not require a public parameterless
            // constructor.
            return new T();
        }
    }

    /// <summary>
    /// Instantiate's clone: the hierarchy and its components are copied, serialized fields are copied,
    /// and references that point inside the copied hierarchy are pointed at the clone.
    /// </summary>
    internal static class Cloner
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        public static T Instantiate<T>(T original, Transform parent, bool worldPlacement, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            // Only GameObjects and components can be cloned here, so any other Object, such as a
            // ScriptableObject, throws the same error as a null original, whereas Unity copies
            // such objects.
            if (source == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            EngineLoop.Suspend(true);
            GameObject clone;
            try
            {
                clone = CloneStructure(source, map, pairs);
                clone.name = source.name + "(Clone)";
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                if (parent != null)
                {
                    clone.transform.SetParent(parent, false);
                }
                if (worldPlacement)
                {
                    clone.transform.position = position;
                    clone.transform.rotation = rotation;
                }
            }
            finally
            {
                EngineLoop.Suspend(false);
            }
            EngineLoop.Wake(clone);
            return (T)map[original];
        }

        static GameObject CloneStructure(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            Transform t = source.transform is RectTransform ? new RectTransform() : new Transform();
            GameObject clone = new GameObject(source.name, t);
            clone.activeSelfValue = source.activeSelfValue;
            clone.tag = source.tag;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component copy = c is Transform ? clone.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    clone.Attach(copy);
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject childClone = CloneStructure(child.gameObject, map, pairs);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        static List<FieldInfo> Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerialized(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                fieldCache[type] = list;
            }
            return list;
        }

        // Unity copies public and [SerializeField] fields; the engine's own components keep all their state.
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            if (f.DeclaringType.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = f.GetValue(from);
                if (Copyable(f.FieldType, value, f.DeclaringType.Assembly == typeof(Object).Assembly))
                {
                    f.SetValue(to, Copy(value, map));
                }
            }
        }

        static bool Copyable(Type type, object value, bool engineField)
        {
            if (value == null || engineField || type.IsValueType || value is string || value is Object || value is Array || value is IList)
            {
                return true;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        f.SetValue(copy, Copy(f.GetValue(value), map));
                    }
                }
                return copy;
            }
            return value;
        }
    }
}
