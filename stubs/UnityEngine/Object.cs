// Stands in for UnityEngine.Object: name, Destroy, Instantiate, FindObjectsOfType, null when destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Engine.time + t));
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// This stub marks the root of the object's tree. Unity applies this only to root objects
        /// or their components, and for any other object it only warns.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).transform.root.gameObject.keep = true;

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var g in Engine.objects)
            {
                if (!g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) found.Add(g);
                foreach (var c in g.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }

        // Copies the GameObject tree: the engine's own fields and what Unity serializes (public or [SerializeField]);
        // references into the tree are pointed at the copies, other fields keep their initial values.
        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var tree = Engine.Tree(source);
            var map = new Dictionary<Object, Object>();
            foreach (var g in tree)
            {
                map[g] = (Object)g.MemberwiseClone();
                foreach (var c in g.components) map[c] = (Object)Activator.CreateInstance(c.GetType(), true);
            }
            foreach (var pair in map)
                foreach (var f in CopiedFields(pair.Key.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            foreach (var g in tree)
            {
                var copy = (GameObject)map[g];
                copy.Renew();
                Engine.objects.Add(copy);
                foreach (var c in copy.components) c.Renew();
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.active |= source.prefab;
            root.transform.parentTransform = null;
            root.transform.localPosition = position ?? source.transform.position;
            root.transform.localRotation = rotation ?? source.transform.rotation;
            Engine.Refresh(Engine.Tree(root));
            return map[original];
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
            if (value is Object[] objects)
            {
                objects = (Object[])objects.Clone();
                for (int i = 0; i < objects.Length; i++)
                    if (objects[i] is Object e && map.TryGetValue(e, out var copy)) objects[i] = copy;
                return objects;
            }
            if (value is Array array) return array.Clone();
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) copy.Add(e is Object x && map.TryGetValue(x, out var c) ? c : e);
                return copy;
            }
            // Other values, such as an instance of a serializable class, are returned as they are,
            // so the original and the copy share them. Unity's Instantiate gives the copy its own
            // instance.
            return value;
        }

        static List<FieldInfo> CopiedFields(Type type)
        {
            if (copiedFields.TryGetValue(type, out var l)) return l;
            l = new List<FieldInfo>();
            // Fields are picked by visibility alone. Public readonly fields and Dictionary fields,
            // which Unity does not serialize, are copied here and share the original's object.
            // Unity leaves such fields at their initial values.
            for (var t = type; t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (t.Namespace == "UnityEngine" || f.IsPublic && !f.IsNotSerialized || f.IsDefined(typeof(SerializeField))) l.Add(f);
            return copiedFields[type] = l;
        }

        // A copy made by Instantiate gets its own engine state.
        internal virtual void Renew() => destroyed = false;
    }
}
