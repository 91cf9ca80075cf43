// Stand-in for the Unity engine: rendering, audio, animation, particle and text types. Nothing is
// drawn or played; they hold what the scripts set and read. Written for this project so its
// scripts build and run without Unity.
namespace UnityEngine
{
    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; set; } = "";
    }

    public class Material : Object
    {
        internal readonly System.Collections.Generic.Dictionary<string, Vector2> offsets = new System.Collections.Generic.Dictionary<string, Vector2>();

        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] list = { new Material() };

        public Material material
        {
            get { return list[0]; }
            set { list[0] = value; }
        }

        public Material[] materials
        {
            get { return list; }
            set { list = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Animator : Behaviour
    {
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Animation : Behaviour { }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        float level = 1f;
        public AudioClip clip;

        /// <summary>Clamped to 0..1, as the engine does.</summary>
        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        bool emitting = true;
        float rate = 10f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }

            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(system.rate); }
                set { system.rate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Stand-in for the Unity engine: the scripts import this namespace and use nothing in it.</summary>
    public class AudioMixer : Object { }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Stand-in for the Unity engine: the scripts import this namespace and use nothing in it.</summary>
    public class EventSystem : Behaviour { }
}

namespace TMPro
{
    /// <summary>Stand-in for the Unity engine's text package: the scripts import this namespace and use nothing in it.</summary>
    public class TextMeshProUGUI : UnityEngine.Behaviour { }
}
