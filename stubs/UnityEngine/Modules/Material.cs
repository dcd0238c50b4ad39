// Stands in for UnityEngine.Material, Shader, Sprite and Mesh (Unity engine rendering module):
// asset objects that keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();

        internal Shader() { }
        /// <summary>
        /// Always gives a new Shader carrying the asked name, even when no such shader exists;
        /// Unity's Shader.Find returns null for an unknown name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static void SetGlobalFloat(string name, float value) => s_GlobalFloats[name] = value;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public Shader shader { get; set; }

        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string name, Color value) => m_Colors[name] = value;
        public Color GetColor(string name) => m_Colors.TryGetValue(name, out var c) ? c : Color.white;
        public void SetTexture(string name, Texture value) => m_Textures[name] = value;
        public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var t) ? t : null;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var f) ? f : 0f;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        internal Sprite() { texture = new Texture2D(); rect = new Rect(0, 0, texture.width, texture.height); }

        /// <summary>
        /// The pivot is kept as passed, normalized (0.5, 0.5 is the centre); Unity's Sprite.pivot
        /// reports it in pixels.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot };
    }

    public class Mesh : Object
    {
        internal Mesh() { }
    }
}
