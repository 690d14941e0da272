// Stand-in for the Unity engine: built-in components (Camera, Animator, AudioSource, ParticleSystem, renderers).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first live active object tagged "MainCamera" that has a Camera.</summary>
        public static Camera main => Engine.Live.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    /// <summary>Keeps its parameters; the current state's normalizedTime grows by 1 a second
    /// since the object was enabled or a trigger started a state.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> _params = new Dictionary<string, object>();
        float _stateStart;

        void OnEnable() => _stateStart = Time.time;
        protected internal override void OnAfterClone() => _params = new Dictionary<string, object>(_params);
        public void SetBool(string name, bool value) => _params[name] = value;
        public void SetFloat(string name, float value) => _params[name] = value;
        public void SetTrigger(string name) { _params[name] = true; _stateStart = Time.time; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = Time.time - _stateStart };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    /// <summary>Playing for its clip's length (forever if loop); one-shots count as playing too.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop, playOnAwake = true;
        bool _playing;
        float _until, _oneShotUntil;

        void OnEnable() { if (playOnAwake && clip != null && !_playing) Play(); }
        public bool isPlaying => _playing && (loop || Time.time < _until) || Time.time < _oneShotUntil;
        public void Play() { _playing = true; _until = Time.time + (clip != null ? clip.length : 0); }
        public void Stop() { _playing = false; _oneShotUntil = 0; }
        public void PlayOneShot(AudioClip c) { if (c != null) _oneShotUntil = System.Math.Max(_oneShotUntil, Time.time + c.length); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Material : Object
    {
        public Material(Material source) { name = source.name; }
        internal Material(string name) { this.name = name; }
    }

    /// <summary>As in Unity, reading `material` gives this renderer its own copy named "<name> (Instance)".</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        bool _owned;
        protected internal override void OnAfterClone() => _owned = false;
        public Material material
        {
            get
            {
                if (_material != null && !_owned) { _material = new Material(_material) { name = _material.name + " (Instance)" }; _owned = true; }
                return _material;
            }
            set { _material = value; _owned = false; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
