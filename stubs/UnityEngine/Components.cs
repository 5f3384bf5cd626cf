// Stand-in for the Unity engine: built-in components (camera, colliders, renderers, animator, audio, particles)
// and assets. They keep what was set; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera, and checks no enabled flag;
        /// Unity gives the first enabled MainCamera, else null.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();

        // The camera maps screen to world one to one; a screen point's z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x, p.y, transform.position.z + p.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x, p.y, p.z - transform.position.z);
        /// <summary>
        /// The ray always runs along world +z from the camera's z, whatever the camera's rotation
        /// or projection.
        /// </summary>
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
                // The box size is scaled but not rotated, where Unity's bounds enclose the rotated
                // box.
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Tests each collider only where the ray meets the z of its bounds centre, hits every
        /// layer by default and sorts by distance; Unity intersects the real shape, skips Ignore
        /// Raycast by default and leaves the order undefined.
        /// </summary>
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
        public Material material { get; set; } = new Material();
    }

    public partial class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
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
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; } = 1;
        public int height { get; protected set; } = 1;
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;
        public string text { get; }
    }

    public partial class Animator : Behaviour
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private readonly HashSet<string> _triggers = new HashSet<string>();

        public void SetTrigger(string name) => _triggers.Add(name);
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetInteger(string name, int value) => _parameters[name] = value;
    }

    public partial class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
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
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        private bool _paused;

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
            _paused = false;
            if (isPlaying) Console.WriteLine($"[Audio] {clip.name}{(loop ? " (loop)" : "")}{(volume == 0 ? " (volume 0)" : "")}");
        }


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
            foreach (var source in Engine.Behaviours.OfType<AudioSource>().Where(s => s.isPlaying && s.gameObject.activeInHierarchy).ToList())
            {
                // Playback advances by scaled frame time, so timeScale 0 freezes it; Unity's audio
                // ignores timeScale.
                source.time += dt * Math.Abs(source.pitch);
                if (source.time < source.clip.length) continue;
                if (source.loop) source.time %= Math.Max(source.clip.length, 1e-3f);
                else source.Stop();
            }
        }
    }

}
