// Stand-in for the Unity engine: built-in components (camera, colliders, renderers, animator, audio, particles)
// and assets. They keep what was set; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float aspect { get; set; } = 16f / 9f;
        public float depth { get; set; }
        public Color backgroundColor { get; set; }

        // The camera maps screen to world one to one; a screen point's z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, p.y, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, p.y, p.z - transform.position.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, transform.position.z + p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
    }

    public partial class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public partial class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public partial class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2 * radius * Math.Abs(transform.lossyScale.x));
    }

    public partial class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Engine.ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                var b = c.bounds;
                float dist = Math.Abs(ray.direction.z) < 1e-6f ? 0 : (b.center.z - ray.origin.z) / ray.direction.z;
                if (dist < 0 || dist > maxDistance) continue;
                var point = ray.origin + ray.direction * dist;
                if (b.Contains(point)) hits.Add(new RaycastHit { collider = c, point = point, distance = dist });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity) => RaycastAll(new Ray(origin, direction), maxDistance);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
    }

    public partial class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public partial class MeshRenderer : Renderer { }

    public partial class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Missing art is a blank placeholder.</summary>
    public partial class Sprite : Object
    {
        public Sprite() => name = "Blank";
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Bounds bounds => new Bounds(Vector3.zero, Vector3.one);
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; } = 1;
        public int height { get; protected set; } = 1;
    }

    public partial class Texture2D : Texture
    {
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public static Texture2D whiteTexture => new Texture2D(1, 1);
        public void SetPixel(int x, int y, Color color) => _pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => _pixels[y * width + x];
        public void Apply() { }
    }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly HashSet<string> _triggers = new HashSet<string>();
        public float speed { get; set; } = 1f;
        public string CurrentState { get; private set; }
        public IReadOnlyCollection<string> Triggers => _triggers;

        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var v) && (bool)v;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out var v) ? (float)v : 0f;
        public int GetInteger(string name) => _parameters.TryGetValue(name, out var v) ? (int)v : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => CurrentState = stateName;
        public void Rebind() => _parameters.Clear();
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
        public void Clear(bool withChildren = true) { }
        public void Pause(bool withChildren = true) => isPlaying = false;
    }

    /// <summary>A clip has a length; missing art is a blank clip of one second.</summary>
    public partial class AudioClip : Object
    {
        public AudioClip(string name = "Blank", float length = 1f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        private bool _paused;

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
            _paused = false;
            if (isPlaying) Console.WriteLine($"[Audio] {clip.name}{(loop ? " (loop)" : "")}");
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }

        public void Stop()
        {
            isPlaying = false;
            _paused = false;
            time = 0;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            _paused = true;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _paused = false;
            isPlaying = true;
        }

        internal static void AdvanceAll(float dt)
        {
            foreach (var source in Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying))
            {
                source.time += dt * Math.Abs(source.pitch);
                if (source.time < source.clip.length) continue;
                if (source.loop) source.time %= Math.Max(source.clip.length, 1e-3f);
                else source.Stop();
            }
        }
    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
