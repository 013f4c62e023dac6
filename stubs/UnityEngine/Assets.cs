// Stand-in for the Unity engine's assets and render/audio components (Renderer, Material, Texture,
// Sprite, Animator, AudioSource, Rigidbody, Canvas, TextAsset, AnimationCurve): plain holders that keep
// what the scripts set; nothing is drawn or played. Not Unity; see README.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];

        public Material material
        {
            get { if (_materials.Length == 0) _materials = new[] { new Material { name = name } }; return materials[0]; }
        }

        /// <summary>As in Unity, the first read gives this renderer its own copies of its shared materials, so the clones of a prefab differ.</summary>
        public Material[] materials { get { for (int i = 0; i < _materials.Length; i++) if (_materials[i].Owner != this) _materials[i] = _materials[i].CopyFor(this); return _materials; } }
        public Material sharedMaterial { set { if (_materials.Length == 0) _materials = new[] { value }; else _materials[0] = value; } }
        public Material[] sharedMaterials { set { _materials = value ?? new Material[0]; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        /// <summary>Blend-shape weights by index, as last set.</summary>
        public readonly Dictionary<int, float> BlendShapeWeights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) { BlendShapeWeights[index] = value; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }

        /// <summary>The renderer that holds this material as its own copy; null while shared.</summary>
        internal Renderer Owner;

        internal Material CopyFor(Renderer owner)
        {
            var copy = new Material { name = name, color = color, mainTextureOffset = mainTextureOffset, Owner = owner };
            foreach (var texture in textures) copy.textures[texture.Key] = texture.Value;
            return copy;
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        /// <summary>What the scripts last set, for the player and tests to see.</summary>
        public readonly Dictionary<string, int> Integers = new Dictionary<string, int>();
        public string LastTrigger;
        public float speed { get; set; } = 1;
        public void SetTrigger(string name) { LastTrigger = name; }
        public void SetInteger(string name, int value) { Integers[name] = value; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Canvas : Behaviour { }

    public class TextAsset : Object
    {
        private readonly string text;
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public class AnimationCurve
    {
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(); }
    }
}
