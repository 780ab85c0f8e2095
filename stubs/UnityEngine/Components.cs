// Stand-in for the Unity engine's built-in components and assets. It is not Unity: no physics,
// rendering or sound; each keeps the state the game's scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        [SerializeField] private float m_Length;
        public float length => m_Length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float _startedAt = float.NaN;

        public void Play() => _startedAt = Time.unscaledTime;

        /// <summary>True while the clip plays: from Play for the clip's length.</summary>
        public bool isPlaying => clip != null && Time.unscaledTime - _startedAt < clip.length;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = true;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Rigidbody : Component
    {
        /// <summary>The host's frame moves the body by velocity times deltaTime; nothing collides.</summary>
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class Collider2D : Behaviour { }

    public class Renderer : Component
    {
        public Material[] materials = new Material[1];

        public Material material
        {
            get => materials.Length > 0 ? materials[0] : null;
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>Plain projection: the camera looks down the Y axis, one unit is one pixel.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x, d.z, -d.y);
        }
    }
}
