// Part of the Unity stand-in: blank placeholders for the scene and prefab content that the
// project does not hold. A component made as part of a scene or a prefab gets, for each null
// field that Unity would serialize, what Unity would load there: a placeholder object named
// after the field, an empty array or list, an empty string, a new serializable object.
// A field of one of the project's own logic components refers to the scene's one object of that
// type when the owner is scene content (a prefab cannot refer to scene objects); else it gets a
// placeholder child like the rest. A [HideInInspector] field of an object type stays None: no one
// could set it in the inspector.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 4;
        static int depth;
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>A placeholder child of that name under a placeholder (the one there already, if any).</summary>
        internal static GameObject Child(Transform parent, string name)
        {
            Transform there = parent.FindExisting(name);
            if (there != null) return there.gameObject;
            var go = new GameObject(name, true) { placeholder = true, fromPrefab = parent.gameObject.fromPrefab };
            go.transform.AttachTo(parent);
            go.layer = parent.gameObject.layer;
            if (go.activeInHierarchy) go.StartLife();
            return go;
        }

        /// <summary>A new start of the program: the prefabs are loaded again, as the host declares them.</summary>
        internal static void ForgetPrefabs()
        {
            prefabs.Clear();
        }

        /// <summary>The placeholder prefab for a Resources path: an object outside the scenes.</summary>
        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && Object.Alive(prefab)) return prefab;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            prefab = new GameObject(name, true) { placeholder = true, fromPrefab = true };
            prefabs[path] = prefab;
            if (Resources.declared.TryGetValue(path, out var objects)) Build(prefab, objects);
            return prefab;
        }

        /// <summary>The declared objects ("Child/Grandchild" under the root, "" the root) with their scripts.</summary>
        internal static List<Component> Build(GameObject root, IEnumerable<(string path, Type script)> objects, bool fill = true)
        {
            var made = new List<Component>();
            foreach (var (path, script) in objects)
            {
                Transform t = root.transform;
                foreach (string part in path.Split('/').Where(p => p.Length > 0)) t = t.FindExisting(part) ?? Child(t, part).transform;
                if (script != null) made.Add(t.gameObject.AttachUnstarted(script));
            }
            if (fill) foreach (Component c in made) Fill(c);
            return made;
        }

        /// <summary>A blank asset (texture, sprite, clip, material, font ...) of that type.</summary>
        internal static Object Asset(Type type, string name)
        {
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        internal static void Fill(Component c)
        {
            if (depth >= MaxDepth) return;
            depth++;
            try
            {
                foreach (FieldInfo f in Object.SerializedFields(c.GetType()))
                {
                    object value = f.GetValue(c);
                    if (value is Object o ? Object.Alive(o) : value != null) continue;
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(HideInInspector), true)) continue;
                    object made = Make(f.FieldType, f.Name, c.transform);
                    if (made != null) f.SetValue(c, made);
                }
            }
            finally
            {
                depth--;
            }
        }

        static object Make(Type type, string name, Transform owner)
        {
            if (type == typeof(string)) return string.Empty;
            List<TextAsset> texts = owner.gameObject.textAssets;
            if (texts != null && type == typeof(TextAsset[])) return texts.ToArray();
            if (texts != null && type == typeof(List<TextAsset>)) return new List<TextAsset>(texts);
            if (type.IsArray) return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject)) return Child(owner, name);
            if (type == typeof(Transform)) return Child(owner, name).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || depth >= MaxDepth) return null;
                if (IsProjectLogic(type) && !owner.gameObject.fromPrefab)
                {
                    Component existing = Existing(type);
                    if (existing != null) return existing;
                }
                return Child(owner, name).AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Asset(type, name);
            if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null && type.Namespace != "System")
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        /// <summary>The project's own component built directly on MonoBehaviour (not on a library widget).</summary>
        static bool IsProjectLogic(Type type)
        {
            Type t = type;
            while (t != null && t.Assembly != typeof(Object).Assembly) t = t.BaseType;
            return t == typeof(MonoBehaviour) && type.Assembly != typeof(Object).Assembly;
        }

        /// <summary>The one component of exactly that type in the loaded scenes (the scene's own object), else null.</summary>
        static Component Existing(Type type)
        {
            Component found = null;
            foreach (GameObject root in GameObject.SceneRoots())
            {
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    foreach (Component c in t.gameObject.components)
                    {
                        if (c.GetType() != type || c.destroyed) continue;
                        if (found != null) return null;
                        found = c;
                    }
                }
            }
            return found;
        }
    }
}
