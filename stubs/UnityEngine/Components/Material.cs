// Stand-in for Unity's Material and Sprite (UnityEngine): a material keeps its shader properties
// by name (no drawing); a sprite is a named asset.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Material stores only float, vector and texture scale/offset properties in per-name
    /// dictionaries, with no shader or textures as Unity's has; Sprite carries nothing beyond
    /// Object, unlike Unity's with its rect, texture and pivot.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        // The renderer whose own copy this is (see Renderer.material), null for a shared one.
        internal Renderer owner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            floats = new Dictionary<string, float>(mat.floats);
            vectors = new Dictionary<string, Vector4>(mat.vectors);
            textureScales = new Dictionary<string, Vector2>(mat.textureScales);
            textureOffsets = new Dictionary<string, Vector2>(mat.textureOffsets);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { return vectors.TryGetValue(name, out Vector4 v) ? v : new Vector4(0, 0, 0, 0); }

        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }
        public Vector2 GetTextureScale(string name) { return textureScales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1, 1); }

        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }
        public Vector2 GetTextureOffset(string name) { return textureOffsets.TryGetValue(name, out Vector2 v) ? v : new Vector2(0, 0); }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }
    }

    public class Sprite : Object
    {
        public Sprite() { }
    }
}
