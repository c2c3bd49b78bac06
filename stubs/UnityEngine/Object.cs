// Stand-in for Unity's UnityEngine.Object: names, destroyed-as-null comparisons, Instantiate (a deep copy
// of the GameObject hierarchy), Destroy at the end of the frame and the FindObjectOfType calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        /// <summary>
        /// The type is printed by its short name, so a GameObject named Cube gives "Cube
        /// (GameObject)", where Unity prints the full name, "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return instanceId; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroys.Add(new Engine.PendingDestroy { target = obj, time = Time.time + t });
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // This stub marks the root of any object it is given, while Unity protects only root
            // GameObjects, or components on them, and for a child it just logs a warning.
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }

        public static Object FindObjectOfType(Type type, bool includeInactive = false) { return Engine.FindObjects(type, includeInactive).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindObjects(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjects(type).ToArray(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, default, default); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, default, default); }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            T copy = (T)Clone(original, parent, false, default, default);
            if (instantiateInWorldSpace)
            {
                Transform source = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
                Transform t = copy is GameObject cg ? cg.transform : ((Component)(Object)copy).transform;
                t.position = source.position;
                t.rotation = source.rotation;
            }
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, default, default); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // The copy gets every field of the asset, private and unserialized ones too, and
                // reference fields still point at the same objects as the original's, whereas
                // Unity copies only serialized data.
                Object asset = (Object)Activator.CreateInstance(original.GetType(), true);
                foreach (FieldInfo f in Engine.AllFields(original.GetType()))
                    f.SetValue(asset, f.GetValue(original));
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyHierarchy(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) root.transform.SetParent(parent, false);
            if (placed)
            {
                root.transform.position = position;
                root.transform.rotation = rotation;
            }
            Engine.Activate(root);
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.activeSelf);
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            bool standIn = from.GetType().Assembly == typeof(Object).Assembly;
            foreach (FieldInfo f in Engine.AllFields(from.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly && !standIn) continue;
                if (!standIn && !Engine.IsSerialized(f)) continue;
                f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        internal static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case Delegate d:
                    Delegate result = null;
                    foreach (Delegate single in d.GetInvocationList())
                        result = Delegate.Combine(result, single.Target is Object t && map.TryGetValue(t, out Object target)
                            ? Delegate.CreateDelegate(single.GetType(), target, single.Method) : single);
                    return result;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum) return value;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) listCopy.Add(CloneValue(item, map));
                return listCopy;
            }
            if (type.Namespace == "System.Collections.Generic") return Activator.CreateInstance(type, value);
            if (!type.IsSerializable || type.Namespace == "System" || type.Namespace?.StartsWith("System.") == true) return value;
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in Engine.AllFields(type))
                f.SetValue(copy, CloneValue(f.GetValue(value), map));
            return copy;
        }
    }

    /// <summary>
    /// Only three of Unity's flags are defined here, so values such as HideInInspector,
    /// NotEditable, DontSave or DontSaveInBuild have no names in this stub.
    /// </summary>
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideAndDontSave = 61 }
}
