// Stand-in for the Unity engine's rendering and media types. Nothing is drawn: sprites, colours,
// materials and animator flags are kept for the example's text screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Width and height come from the PNG header.</summary>
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal Texture2D(byte[] png)
        {
            if (png.Length >= 24)
            {
                width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
                height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a Shader here, created on the first request, while Unity's Shader.Find
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.ContainsKey(name))
                shaders[name] = new Shader { name = name };
            return shaders[name];
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetColor(string name, Color color) { colors[name] = color; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }
    }

    /// <summary>material and materials are this object's own copies of the shared materials.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        Material[] own;

        public Material[] sharedMaterials { get { return shared; } set { shared = value; own = null; } }

        public Material[] materials
        {
            get { return own ?? (own = shared.Select(m => new Material(m)).ToArray()); }
        }

        public Material material
        {
            get
            {
                if (shared.Length == 0)
                    shared = new[] { new Material(Shader.Find("Standard")) };
                return materials[0];
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>
        /// Nothing in this stub sets isPlaying, so it stays false, while in Unity it is true while
        /// a clip plays.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }
}
