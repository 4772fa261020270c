// Stand-ins for Unity's asset types (sprites, textures, clips, materials, fonts): plain named objects
// with the few values the game reads; the art itself is not here.
namespace UnityEngine
{
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(string name) { return new Sprite { name = name }; }
    }
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader, unlike Unity, which gives null for an unknown name.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }
    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public Material() { }
        public HideFlags hideFlags;
        readonly System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
        public void SetColor(string n, Color c) { props[n] = c; if (n == "_Color") color = c; }
        public Color GetColor(string n) { return props.TryGetValue(n, out object v) ? (Color)v : color; }
        public void SetFloat(string n, float f) { props[n] = f; }
        /// <summary>
        /// Id-keyed floats are kept apart from name-keyed ones, so one set by name reads 0 by id;
        /// in Unity both reach the same property.
        /// </summary>
        public void SetFloat(int id, float f) { props["#" + id] = f; }
        public float GetFloat(int id) { return props.TryGetValue("#" + id, out object v) ? (float)v : 0f; }
        public int renderQueue = -1;
        public void SetTextureOffset(string n, Vector2 offset) { props[n + "_ST"] = offset; }
        public Vector2 GetTextureOffset(string n) { return props.TryGetValue(n + "_ST", out object v) ? (Vector2)v : Vector2.zero; }
        public float GetFloat(string n) { return props.TryGetValue(n, out object v) ? (float)v : 0f; }
    }
    [System.Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public class Font : Object { public Material material = new Material(); }
    public class AudioClip : Object
    {
        /// <summary>Seconds the clip plays.</summary>
        public float length = 1f;
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }
    public class AnimationClip : Object { public float length = 1f; }
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }
}
