// Stand-in for the Unity engine's cameras, renderers, meshes, materials, sprites, text, animators
// and audio (UnityEngine). They keep the state the game sets and reads; nothing is drawn or heard
// and animation clips do not exist, so an animator state simply lasts one second.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Host.objects.Where(g => g.Live && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        /// <summary>Orthographic: the screen's height spans twice orthographicSize around the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        Material shared;
        bool instanced;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        /// <summary>This renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    shared = shared == null ? new Material((Shader)null) : new Material(shared);
                    instanced = true;
                }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    /// <summary>Array properties hand back copies, as the engine's do.</summary>
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0], uv2s = new Vector2[0], uv3s = new Vector2[0];
        int[] tris = new int[0];
        Vector4[] tans = new Vector4[0];
        Color[] cols = new Color[0];

        public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])uv0.Clone(); } set { uv0 = (Vector2[])value.Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])uv1.Clone(); } set { uv1 = (Vector2[])value.Clone(); } }
        public Vector2[] uv3 { get { return (Vector2[])uv2s.Clone(); } set { uv2s = (Vector2[])value.Clone(); } }
        public Vector2[] uv4 { get { return (Vector2[])uv3s.Clone(); } set { uv3s = (Vector2[])value.Clone(); } }
        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                if (value.Any(i => i < 0 || i >= verts.Length)) throw new ArgumentException("Triangles refer to vertices out of bounds.");
                tris = (int[])value.Clone();
            }
        }
        public Vector4[] tangents { get { return (Vector4[])tans.Clone(); } set { tans = (Vector4[])value.Clone(); } }
        public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }
        public Vector4 GetVector(string property) { return vectors.TryGetValue(property, out Vector4 v) ? v : Vector4.zero; }
        public void SetVector(string property, Vector4 value) { vectors[property] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; private set; }

        /// <summary>The pivot is given as a fraction of the rect, as the engine takes it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
            };
        }
    }

    public class Font : Object { }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextMesh : Component
    {
        Color textColor = Color.white;
        public string text = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;

        /// <summary>Each channel is kept within 0..1, as the engine stores it.</summary>
        public Color color
        {
            get { return textColor; }
            set { textColor = new Color(Mathf.Clamp01(value.r), Mathf.Clamp01(value.g), Mathf.Clamp01(value.b), Mathf.Clamp01(value.a)); }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] double stateStart = Host.now;

        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>Triggers are bools that stay set: there are no transitions here to consume them.</summary>
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { bools[name] = true; }
        /// <summary>Sets the played time; with no clips every state plays alike, so the hash picks nothing here.</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            stateStart = Host.now - normalizedTime;
        }
        /// <summary>How long the current state has played, in one-second lengths of scaled time.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { normalizedTime = (float)(Host.now - stateStart) };
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays are counted for Host.Plays; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public void Play() { Host.plays[this] = Host.Plays(this) + 1; }
        public void PlayOneShot(AudioClip oneShot) { Host.plays[this] = Host.Plays(this) + 1; }
    }
}
