// Stand-in for UnityEngine.GameObject (Unity engine): a named, active or inactive object in the
// hierarchy holding components; placeholders stand for scene and prefab content that is missing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool placeholder;
        internal bool fromPrefab;
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        internal List<TextAsset> textAssets;

        /// <summary>
        /// Any int is taken as the layer here; Unity accepts only 0 to 31 and reports an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as the tag here; Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") {}

        public GameObject(string name) : this(name, false)
        {
            AddRoot(this);
        }

        /// <summary>An object outside the scenes (a prefab or a copy in the making).</summary>
        internal GameObject(string name, bool detached)
        {
            this.name = name;
            components.Add(new Transform { gameObjectRef = this });
        }

        public GameObject gameObject { get { return this; } }

        public Transform transform { get { return (Transform)components[0]; } }

        public bool activeSelf { get { return selfActive; } }

        /// <summary>Active here and in every parent, inside a loaded scene.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.selfActive) return false;
                    if (t.parent == null) return roots.Contains(t.gameObject);
                }
                return false;
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            if (value)
            {
                selfActive = true;
                if (activeInHierarchy) StartLife();
            }
            else
            {
                bool wasActive = activeInHierarchy;
                if (wasActive) EndLife(this);
                selfActive = false;
            }
        }

        // --- roots and scenes

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
                if (go.sceneName == null) go.sceneName = SceneManager.GetActiveScene().name;
            }
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static List<GameObject> SceneRoots() { return roots.Where(r => !r.destroyed).ToList(); }

        // --- components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = AttachUnstarted(componentType);
            if (placeholder) Placeholders.Fill(c);
            if (activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        internal Component AttachUnstarted(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is added here; Unity also adds the
                // second and third types the attribute can name.
                foreach (Type t in new[] { req.m_Type0 })
                {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AttachUnstarted(t);
                }
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            if (destroyed) return null;
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            // On a placeholder object, a concrete component type that is not found is created and
            // returned, so the call does not give null for it. Unity's GetComponent never adds a
            // component and returns null.
            if (placeholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(transform, type, includeInactive, found);
            return found.ToArray();
        }

        static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
        {
            // With includeInactive false, only each object's own active flag is checked. A search
            // started on an object under an inactive parent therefore still finds components,
            // while Unity returns only those on objects active in the hierarchy.
            if (t.gameObject.destroyed || (!includeInactive && !t.gameObject.selfActive)) return;
            found.AddRange(t.gameObject.GetComponents(type));
            foreach (Transform child in t.children.ToList()) Collect(child, type, includeInactive, found);
        }

        // --- messages

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = Deliver(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool received = false;
            foreach (Transform t in transform.SelfAndDescendants().ToList())
            {
                if (t.gameObject.activeInHierarchy) received |= t.gameObject.Deliver(methodName, parameter);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        internal bool Deliver(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                MethodInfo m = PlayerLoop.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                object result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
                if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
            }
            return received;
        }

        // --- find

        /// <summary>
        /// The active object of that name, or at that path ("Root/Child") in the loaded scenes: as Unity does, the
        /// path is walked from an active first object the way Transform.Find walks it, so what follows may be inactive.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in SceneRoots())
            {
                if (!root.activeInHierarchy) continue;
                var candidates = rooted ? new[] { root.transform } : root.transform.SelfAndDescendants();
                foreach (Transform t in candidates)
                {
                    if (t.name != parts[0] || !t.gameObject.activeInHierarchy) continue;
                    Transform found = parts.Length == 1 ? t : t.FindExisting(string.Join("/", parts.Skip(1)));
                    if (found != null) return found.gameObject;
                }
            }
            return null;
        }

        // --- life

        /// <summary>Awake and OnEnable for the components of the active part of this hierarchy.</summary>
        internal void StartLife()
        {
            foreach (Transform t in transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToList()) PlayerLoop.Wake(c);
            }
        }

        static void EndLife(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToList())
                {
                    if (c is MonoBehaviour mb) mb.Sleep();
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) EndLife(this);
            foreach (Transform t in transform.SelfAndDescendants().Reverse().ToList())
            {
                GameObject g = t.gameObject;
                foreach (Component c in g.components.ToList()) c.DestroyComponent(true);
                g.destroyed = true;
            }
            transform.Detach();
            roots.Remove(this);
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
