// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle (Unity engine). A TextAsset is read
// from a real file of the project's Resources folders when there is one; a prefab is a placeholder
// named after its path; art is blank. An asset bundle file's bytes stand for its main asset; a
// bundle that is a folder holds its assets as files: the one named as the bundle is its main asset,
// else it stands for a prefab whose text assets are the folder's files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(string.Empty) {}

        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? string.Empty); }

        internal TextAsset(byte[] bytes, string name)
        {
            data = bytes;
            this.name = name;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>The project's Resources folders, searched in order (the host adds them).</summary>
        public static readonly List<string> folders = new List<string>();

        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, (string path, Type script)[]> declared = new Dictionary<string, (string path, Type script)[]>();

        /// <summary>
        /// For the host: what a prefab holds that the code cannot do without (the objects under its
        /// root by path, "" for the root, and the scripts on them); the rest stays placeholder.
        /// </summary>
        public static void RegisterPrefab(string path, params (string path, Type script)[] objects)
        {
            declared[path] = objects;
        }

        /// <summary>The file of a Resources path, whatever its extension, or null.</summary>
        internal static string FindFile(string path)
        {
            foreach (string folder in folders)
            {
                string full = Path.Combine(folder, path);
                string dir = Path.GetDirectoryName(full);
                if (!Directory.Exists(dir)) continue;
                string name = Path.GetFileName(full);
                string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileName(f) == name || (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta")));
                if (file != null) return file;
            }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string file = FindFile(path);
            if (systemTypeInstance == typeof(TextAsset) || (systemTypeInstance == typeof(Object) && file != null && !typeof(GameObject).IsAssignableFrom(systemTypeInstance)))
            {
                return file == null ? null : new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            }
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) return Placeholders.Prefab(path);
            if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return Placeholders.Prefab(path).GetComponent(systemTypeInstance);
            string key = systemTypeInstance.FullName + ":" + path;
            if (!assets.TryGetValue(key, out Object asset) || !asset)
            {
                asset = Placeholders.Asset(systemTypeInstance, path.Substring(path.LastIndexOf('/') + 1));
                assets[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> open = new List<AssetBundle>();
        byte[] data;
        string file;
        Object main;

        /// <summary>
        /// A bundle file: its bytes stand for its main asset, a TextAsset named after the file.
        /// A bundle folder holds the bundle's assets, its files: the one named as the bundle is (a
        /// bundle is its main asset's name lower-cased) is the main asset, with its own name; else
        /// the main asset is a placeholder prefab whose components get the folder's files as the
        /// text assets of their serialized lists.
        /// </summary>
        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle { file = path, name = Path.GetFileNameWithoutExtension(path) };
            if (Directory.Exists(path))
            {
                List<TextAsset> assets = Directory.GetFiles(path).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
                    .Select(f => new TextAsset(File.ReadAllBytes(f), Path.GetFileNameWithoutExtension(f))).ToList();
                bundle.main = assets.Find(a => a.name.ToLowerInvariant() == bundle.name)
                    ?? (Object)new GameObject(bundle.name, true) { placeholder = true, fromPrefab = true, textAssets = assets };
            }
            else if (File.Exists(path))
            {
                bundle.data = File.ReadAllBytes(path);
            }
            else
            {
                return null;
            }
            open.Add(bundle);
            return bundle;
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle { data = binary, name = "memory" };
            open.Add(bundle);
            return bundle;
        }

        public Object mainAsset { get { return main ?? new TextAsset(data, name); } }

        public void Unload(bool unloadAllLoadedObjects)
        {
            open.Remove(this);
            destroyed = true;
        }
    }
}
