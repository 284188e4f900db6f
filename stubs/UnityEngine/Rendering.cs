// Stand-in for Unity's rendering parts (Unity engine): Shader, Material, Renderer and MeshRenderer
// keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        Shader() {}

        /// <summary>The shader of that name (one object per name).</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Any non-empty name gives a shader here, even one no project defines, whereas Unity's
            // Shader.Find returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out Shader s) || !s)
            {
                s = new Shader { name = name };
                found[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        Material() {}

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (var pair in source.properties) properties[pair.Key] = pair.Value;
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return properties.TryGetValue("_Color", out object c) ? (Color)c : Color.white; }
            set { properties["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; }
            set { properties["_MainTex"] = value; }
        }

        public void SetMatrix(string name, Matrix4x4 value) { properties[name] = value; }
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        bool owned;

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                shared = new[] { value };
                owned = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                owned = false;
            }
        }

        /// <summary>This renderer's own copy of its first material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                if (shared.Length == 0 || shared[0] == null) shared = new[] { new Material(Shader.Find("Diffuse")) { name = "Default-Material" } };
                if (!owned)
                {
                    shared[0] = new Material(shared[0]) { name = shared[0].name + " (Instance)" };
                    owned = true;
                }
                return shared[0];
            }
            set
            {
                shared = new[] { value };
                owned = true;
            }
        }
    }

    public class MeshRenderer : Renderer {}
}
