// Stand-in for the Unity engine, written for this project: the built-in components (animation,
// sound, particles, physics, rendering, camera) and the assets they use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    // Plays silently: it counts as playing for the clip's length of game time.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Volume and pitch change nothing here, so a clip counts as playing for its length at any
        /// pitch, unlike Unity, where a higher pitch ends it sooner.
        /// </summary>
        public float volume = 1f, pitch = 1f;
        public bool loop;
        float _started;
        bool _playing;

        public void Play() { _playing = clip != null; _started = Time.time; }
        public void Stop() => _playing = false;
        public void Pause() => _playing = false;
        public bool isPlaying => _playing && clip != null && (loop || Time.time < _started + clip.length);
    }

    // Emits nothing visible; it counts the particles it was asked for.
    public class ParticleSystem : Component
    {
        [SerializeField] bool _emitting = true;
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        /// <summary>
        /// particleCount only grows with Emit and never falls, and emission.enabled changes
        /// nothing; in Unity it counts live particles, which drop as they die.
        /// </summary>
        public void Emit(int count) => particleCount += count;
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem _system;
            internal EmissionModule(ParticleSystem system) { _system = system; }
            public bool enabled { get => _system._emitting; set => _system._emitting = value; }
        }
    }

    // States come from the scene (AddState); at the end of a state its events are sent by name.
    public class Animator : Behaviour
    {
        [SerializeField] Dictionary<string, (float length, string[] events)> _states = new Dictionary<string, (float, string[])>();
        public string defaultState;
        readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        string _current;
        float _elapsed;

        public void AddState(string name, float length, params string[] endEvents) => _states[name] = (length, endEvents);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            if (!_states.TryGetValue(stateName, out var s)) return;
            _current = stateName;
            _elapsed = normalizedTime * s.length;
            if (!World.animators.Contains(this)) World.animators.Add(this);
        }

        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out var v) && v;

        internal override void Enabled()
        {
            if (!string.IsNullOrEmpty(defaultState)) Play(defaultState);
        }

        internal void Advance()
        {
            if (destroyed || _current == null) { World.animators.Remove(this); return; }
            if (!enabledFlag || !gameObject.activeInHierarchy) return;
            _elapsed += Time.deltaTime;
            var s = _states[_current];
            if (_elapsed + 1e-5 < s.length) return;
            _current = null;
            World.animators.Remove(this);
            foreach (var e in s.events) gameObject.SendMessage(e, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual float Radius => 0f;
        /// <summary>
        /// Every collider is a sphere around its transform's position here, a plain Collider having
        /// radius 0; scale and collider centre offsets are not used, as they are in Unity.
        /// </summary>
        internal bool Reaches(Vector3 center, float radius) => Vector3.Distance(transform.position, center) < Radius + radius;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            World.Active<Collider>().Where(c => c.enabled && c.Reaches(position, radius)).ToArray();
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }
}
