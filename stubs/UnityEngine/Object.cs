// Stand-in for UnityEngine.Object (Unity engine): names, identity, the "destroyed is null" rule,
// Instantiate (a copy of a GameObject hierarchy with its serialized fields; the serializable data
// objects in them are copied too, their references into the hierarchy pointing at the copy) and
// Destroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName ?? string.Empty; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return instanceId; }

        public override int GetHashCode() { return instanceId; }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !Alive(this);
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // --- destroy

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so any live object is marked destroyed; Unity
        /// refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!Alive(obj)) return;
            obj.DestroyNow();
        }

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>
        /// Any object below the root makes its whole root hierarchy survive loads here, whereas
        /// Unity's DontDestroyOnLoad only acts on root GameObjects or components on them, and warns
        /// and does nothing otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // --- find

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject root in GameObject.SceneRoots())
            {
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!t.gameObject.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(t.gameObject)) found.Add(t.gameObject);
                    foreach (Component c in t.gameObject.components)
                    {
                        if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        // --- instantiate

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                Object clone = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerializedFields(original, clone, null);
                clone.name = original.name + "(Clone)";
                return clone;
            }
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component) CopySerializedFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent, worldPositionStays);
            if (parent == null) GameObject.AddRoot(copy);
            copy.StartLife();
            return original is Component ? map[original] : copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true);
            copy.placeholder = source.placeholder;
            copy.fromPrefab = source.fromPrefab;
            copy.textAssets = source.textAssets;
            copy.selfActive = source.selfActive;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            map[st] = ct;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = copy.AttachUnstarted(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.AttachTo(ct);
            }
            return copy;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        /// <summary>
        /// A type Unity serializes: not a delegate, a dictionary, a set or another generic collection
        /// (only List&lt;T&gt;), nor a multidimensional or nested array. A clone gets such fields from its
        /// own initializers.
        /// </summary>
        static bool Serializable(Type type)
        {
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.IsArray) return type.GetArrayRank() == 1 && Element(type.GetElementType());
            if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Element(type.GetGenericArguments()[0]);
            return true;
        }

        static bool Element(Type type)
        {
            return !type.IsArray && !type.IsGenericType && Serializable(type);
        }

        static void CopySerializedFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                f.SetValue(to, Remap(value, f.FieldType, map));
            }
        }

        static object Remap(object value, Type type, Dictionary<Object, Object> map, int depth = 0)
        {
            // With no map, as when a non-GameObject is cloned, every value is returned as it is,
            // so the clone shares the original's [Serializable] data objects and lists, whereas
            // Unity's Instantiate gives the clone its own copies.
            if (value == null || map == null) return value;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (depth < 10 && IsSerializableData(value.GetType()))
            {
                object data = Activator.CreateInstance(value.GetType(), true);
                foreach (FieldInfo f in SerializedFields(value.GetType())) f.SetValue(data, Remap(f.GetValue(value), f.FieldType, map, depth + 1));
                return data;
            }
            if (depth < 10 && value is System.Collections.IList dataList && value.GetType().IsGenericType && IsSerializableData(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in dataList) copy.Add(Remap(item, null, map, depth + 1));
                return copy;
            }
            if (value is Array array && array.GetType().GetElementType() is Type et && typeof(Object).IsAssignableFrom(et))
            {
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), et, map), i);
                return copy;
            }
            if (value is System.Collections.IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, null, map));
                return copy;
            }
            // Arrays and lists of plain values or strings come back as the same instance, so the
            // clone and the original share them, whereas Unity's Instantiate gives the clone its
            // own copy.
            return value;
        }

        /// <summary>An object of the project's or a library's [Serializable] class: Unity stores it by value.</summary>
        static bool IsSerializableData(Type type)
        {
            return type.IsClass && type.IsSerializable && !type.IsArray && !type.IsGenericType && type != typeof(string)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Namespace == null || !type.Namespace.StartsWith("System"))
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
    }

    [Flags]
    public enum HideFlags
    {
        /// <summary>
        /// Only two members are defined in this stub; Unity's HideFlags also has HideInHierarchy,
        /// HideInInspector, DontSaveInEditor, NotEditable, DontSaveInBuild, DontUnloadUnusedAsset
        /// and DontSave.
        /// </summary>
        None = 0, HideAndDontSave = 61,
    }
}
