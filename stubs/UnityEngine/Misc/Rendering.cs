// Stand-in for Unity's Shader, Material and Renderer. Nothing is drawn; materials keep their shader and colour.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        // The shaders a build of the game holds: Unity's built-in ones that the stand-in uses as defaults,
        // and the game's own gray UI shader (GrayManager).
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly string[] known = { "Standard", "UI/Default", "Custom/UIGray" };

        Shader() { }

        // null for a shader that is not there.
        public static Shader Find(string name)
        {
            if (shaders.TryGetValue(name, out Shader s)) return s;
            if (System.Array.IndexOf(known, name) < 0) return null;
            return shaders[name] = new Shader { name = name };
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; color = source.color; name = source.name; }
    }

    public class Renderer : Component
    {
        static Material defaultMaterial;
        [System.NonSerialized] Material instance;

        // The renderer's own copy of its (default) material, made on first use, as in Unity.
        public Material material => instance ??= new Material(defaultMaterial ??= new Material(Shader.Find("Standard")));
    }
}
