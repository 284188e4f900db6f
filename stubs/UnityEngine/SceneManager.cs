// Stand-in for UnityEngine.SceneManagement (Unity engine). The scenes' content is not in the
// project: the host registers each scene's scripts with the path of the object that carries them,
// and loading a scene makes those objects (placeholders, see Placeholders) with the scripts on
// them. A single-mode load first destroys what is not DontDestroyOnLoad. Loads happen at the
// start of the next frame, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, (string path, Type script)[]>> registry = new List<KeyValuePair<string, (string path, Type script)[]>>();
        internal static readonly List<string> loaded = new List<string>();
        static string active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>For the host: a scene's scripts and the paths of their objects ("Root/Child"), in build order.</summary>
        public static void RegisterScene(string name, params (string path, Type script)[] objects)
        {
            registry.RemoveAll(r => r.Key == name);
            registry.Add(new KeyValuePair<string, (string path, Type script)[]>(name, objects));
        }

        /// <summary>For the host: the objects registered for that scene (a scene that holds another's objects too).</summary>
        public static (string path, Type script)[] RegisteredObjects(string name)
        {
            int index = BuildIndex(name);
            return index < 0 ? new (string path, Type script)[0] : registry[index].Value;
        }

        internal static int BuildIndex(string name) { return registry.FindIndex(r => r.Key == name); }

        internal static void ResetLoaded()
        {
            loaded.Clear();
            active = null;
        }

        public static Scene GetActiveScene() { return new Scene(active ?? string.Empty); }
        public static Scene GetSceneByName(string name) { return new Scene(name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int index = BuildIndex(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            bool done = false;
            var op = new AsyncOperation { doneWhen = () => done };
            PlayerLoop.pendingLoads.Add(() =>
            {
                Load(sceneName, mode);
                done = true;
                op.Complete();
            });
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in GameObject.SceneRoots().Where(r => !r.dontDestroyOnLoad))
                {
                    Object.DestroyImmediate(root);
                }
                foreach (string s in loaded.ToList()) sceneUnloaded?.Invoke(new Scene(s));
                loaded.Clear();
                active = sceneName;
            }
            if (active == null) active = sceneName;
            loaded.Add(sceneName);
            var roots = new List<GameObject>();
            foreach (var group in registry[BuildIndex(sceneName)].Value.GroupBy(o => o.path.Split('/')[0]))
            {
                var root = new GameObject(group.Key, true) { placeholder = true, sceneName = sceneName };
                GameObject.AddRoot(root);
                roots.Add(root);
            }
            var made = new List<Component>();
            foreach (GameObject root in roots)
            {
                var objects = registry[BuildIndex(sceneName)].Value.Where(o => o.path.Split('/')[0] == root.name)
                    .Select(o => (o.path.Contains("/") ? o.path.Substring(o.path.IndexOf('/') + 1) : string.Empty, o.script));
                made.AddRange(Placeholders.Build(root, objects, false));
            }
            foreach (Component c in made) Placeholders.Fill(c);
            foreach (GameObject root in roots) root.StartLife();
            foreach (GameObject root in GameObject.SceneRoots())
            {
                root.BroadcastMessage("OnLevelWasLoaded", BuildIndex(sceneName), SendMessageOptions.DontRequireReceiver);
            }
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
        }
    }
}
