// Stands in for UnityEngine's media and asset types: TextAsset, ScriptableObject, Material, Shader, Mesh, Font,
// TextMesh, AudioClip, AudioSource, AnimationCurve, Keyframe, RectOffset, Bounds. Nothing is drawn or heard.
using System;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        private readonly byte[] content;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            content = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            content = bytes;
        }

        public string text
        {
            get
            {
                var hasBom = content.Length >= 3 && content[0] == 0xEF && content[1] == 0xBB && content[2] == 0xBF;
                return hasBom ? Encoding.UTF8.GetString(content, 3, content.Length - 3) : Encoding.UTF8.GetString(content);
            }
        }

        public byte[] bytes
        {
            get { return content; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            var created = (ScriptableObject)Activator.CreateInstance(type, true);
            // Awake is never called, where Unity calls it before OnEnable; this lookup does not
            // find an OnEnable that is private to a base class.
            var method = type.GetMethod("OnEnable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(created, null);
            }
            return created;
        }
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always a new Shader with that name, never null; Unity returns null when no shader
            // has that name.
            return new Shader { name = name };
        }

        public static int PropertyToID(string name)
        {
            // The string hash is used, so two names can share an ID, which Unity's per-name IDs do
            // not.
            return name.GetHashCode();
        }
    }

    public partial class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            // Only shader and color are copied; Unity's copy takes every property, the main
            // texture too.
            color = source.color;
        }

        public Shader shader { get; set; }

        public Color color { get; set; } = Color.white;

        public Texture mainTexture { get; set; }

        /// <summary>
        /// The Set methods store nothing; in Unity they change the material, so SetColor on _Color
        /// would change color, which it does not here.
        /// </summary>
        public void SetFloat(string propertyName, float value)
        {
        }

        public void SetColor(string propertyName, Color value)
        {
        }

        public void SetTexture(string propertyName, Texture value)
        {
        }
    }

    public sealed partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }
    }

    public sealed partial class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        public int fontSize { get; set; }

        public Material material { get; set; }
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>
        /// material and sharedMaterial are separate values here; in Unity, reading material copies
        /// sharedMaterial into an instance for this renderer.
        /// </summary>
        public Material material { get; set; }

        public Material sharedMaterial { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public sealed partial class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;

        public Color color { get; set; } = Color.white;

        public int fontSize { get; set; }

        public Font font { get; set; }

        public TextAnchor anchor { get; set; }

        public TextAlignment alignment { get; set; }

        public float characterSize { get; set; } = 1f;
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public sealed partial class AudioClip : Object
    {
        public float length { get; set; }

        public int samples { get; set; }

        public int channels { get; set; } = 1;

        public int frequency { get; set; } = 44100;
    }

    /// <summary>Plays a clip on the simulated clock: isPlaying until the clip's length has passed (looping plays on).</summary>
    public sealed partial class AudioSource : Behaviour
    {
        private float startedAt = -1f;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool mute { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool playOnAwake { get; set; } = true;

        public float time
        {
            // Keeps growing past the clip's length when looping; Unity's time is the position in
            // the clip and wraps.
            get { return startedAt < 0f ? 0f : Time.time - startedAt; }
        }

        public bool isPlaying
        {
            get
            {
                if (startedAt < 0f || clip == null)
                {
                    return false;
                }
                return loop || Time.time - startedAt < clip.length;
            }
        }

        public void Play()
        {
            startedAt = Time.time;
        }

        public void Play(ulong delay)
        {
            Play();
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
        }

        public void Stop()
        {
            startedAt = -1f;
        }

        public void Pause()
        {
            // Pause forgets the position like Stop, and UnPause does not resume; in Unity they
            // keep the position and continue from it.
            startedAt = -1f;
        }

        public void UnPause()
        {
        }
    }

    [Serializable]
    public partial struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }

        public float value { get; set; }

        public float inTangent { get; set; }

        public float outTangent { get; set; }
    }

    /// <summary>A curve through its keys, evaluated with cubic Hermite segments from the tangents.</summary>
    [Serializable]
    public partial class AnimationCurve
    {
        private Keyframe[] curveKeys;

        public AnimationCurve(params Keyframe[] keys)
        {
            curveKeys = keys ?? new Keyframe[0];
        }

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])curveKeys.Clone(); }
            set { curveKeys = value ?? new Keyframe[0]; }
        }

        public int length
        {
            get { return curveKeys.Length; }
        }

        public Keyframe this[int index]
        {
            get { return curveKeys[index]; }
        }

        public WrapMode preWrapMode { get; set; }

        public WrapMode postWrapMode { get; set; }

        public float Evaluate(float time)
        {
            if (curveKeys.Length == 0)
            {
                return 0f;
            }
            // preWrapMode and postWrapMode are ignored: outside the keys the end value is held,
            // where Unity loops or ping-pongs when those modes ask.
            if (time <= curveKeys[0].time)
            {
                return curveKeys[0].value;
            }
            var last = curveKeys[curveKeys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            for (var i = 0; i < curveKeys.Length - 1; i++)
            {
                var from = curveKeys[i];
                var to = curveKeys[i + 1];
                if (time > to.time)
                {
                    continue;
                }
                var span = to.time - from.time;
                if (span <= 0f)
                {
                    return to.value;
                }
                var t = (time - from.time) / span;
                var t2 = t * t;
                var t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * from.value + (t3 - 2f * t2 + t) * span * from.outTangent
                    + (-2f * t3 + 3f * t2) * to.value + (t3 - t2) * span * to.inTangent;
            }
            return last.value;
        }

        public int AddKey(float time, float value)
        {
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            var list = new System.Collections.Generic.List<Keyframe>(curveKeys);
            // A key at a time already present is inserted after it; Unity refuses it and returns
            // -1.
            var index = list.FindIndex(existing => existing.time > key.time);
            index = index < 0 ? list.Count : index;
            list.Insert(index, key);
            curveKeys = list.ToArray();
            return index;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(new Keyframe(timeStart, value, 0f, 0f), new Keyframe(timeEnd, value, 0f, 0f));
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    [Serializable]
    public partial class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }

        public int right { get; set; }

        public int top { get; set; }

        public int bottom { get; set; }

        public int horizontal
        {
            get { return left + right; }
        }

        public int vertical
        {
            get { return top + bottom; }
        }
    }

    [Serializable]
    public partial struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 center { get; set; }

        public Vector3 size { get; set; }

        public Vector3 extents
        {
            get { return size * 0.5f; }
        }

        public Vector3 min
        {
            get { return center - extents; }
        }

        public Vector3 max
        {
            get { return center + extents; }
        }
    }
}
