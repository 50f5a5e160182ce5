// Stand-in for the Unity engine's built-in components: plain physics (rigidbodies, trigger colliders),
// cameras, audio, animation, particles and renderers. They keep state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Colliders start as triggers in this stub, unlike Unity, where isTrigger is false by
        /// default.
        /// </summary>
        public bool isTrigger = true;
        /// <summary>Size of the box at scale 1; the transform's scale multiplies it.</summary>
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class BoxCollider : Collider { }

    /// <summary>Moves rigidbodies by their velocity and sends OnTriggerEnter when two colliders come to overlap.</summary>
    public static class Physics
    {
        private static HashSet<Tuple<Collider, Collider>> _touching = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset() { _touching.Clear(); }

        internal static void Step(float dt)
        {
            List<GameObject> live = Engine.Objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();
            foreach (GameObject go in live)
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                // Bodies only drift by their velocity here, with no gravity or drag, unlike Unity,
                // which by default pulls a non-kinematic rigidbody down with gravity.
                if (rb != null && !rb.isKinematic) go.transform.position += rb.velocity * dt;
            }
            List<Collider> colliders = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
            HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Pairs of two solid colliders are skipped, so they pass through each other
                    // and no collision messages are sent, unlike Unity, which resolves them and
                    // calls OnCollisionEnter.
                    if (a.gameObject == b.gameObject || (!a.isTrigger && !b.isTrigger)) continue;
                    if (a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    if (Overlap(a, b)) now.Add(Tuple.Create(a, b));
                }
            // Only OnTriggerEnter is sent, when a pair first overlaps; Unity also sends
            // OnTriggerStay each physics step and OnTriggerExit when the pair separates, and
            // neither happens here.
            foreach (Tuple<Collider, Collider> pair in now)
            {
                if (_touching.Contains(pair)) continue;
                Send(pair.Item1, pair.Item2);
                Send(pair.Item2, pair.Item1);
            }
            _touching = now;
        }

        private static void Send(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) return;
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour m && m.isActiveAndEnabled) Engine.Call(c, "OnTriggerEnter", other);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 pa = a.transform.position + a.center, pb = b.transform.position + b.center;
            Vector3 sa = Vector3.Scale(Abs(a.transform.lossyScale), a.size), sb = Vector3.Scale(Abs(b.transform.lossyScale), b.size);
            // Boxes are compared on x and y only, ignoring z and rotation, unlike Unity's 3D
            // physics, which tests the full rotated shapes.
            return Math.Abs(pa.x - pb.x) * 2 < sa.x + sb.x && Math.Abs(pa.y - pb.y) * 2 < sa.y + sb.y;
        }

        private static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    /// <summary>A fixed orthographic mapping: the camera's position is the screen's centre and orthographicSize is half the screen's height in world units.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.Objects)
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.isActiveAndEnabled)
                        {
                            // Without a camera tagged MainCamera, this stub falls back to the
                            // first enabled camera, whereas Unity's Camera.main gives null.
                            if (go.tag == "MainCamera") return c;
                            if (first == null) first = c;
                        }
                return first;
            }
        }

        /// <summary>
        /// Every camera maps as orthographic here, ignoring fieldOfView and rect, unlike Unity,
        /// which projects in perspective unless the camera is set to orthographic.
        /// </summary>
        private float Scale { get { return orthographicSize / (Screen.height / 2f); } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / Scale + Screen.width / 2f, (p.y - c.y) / Scale + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    /// <summary>A blank clip: only its length.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop;
        [NonSerialized] private float _startedAt = -1f;
        [NonSerialized] private float _playLength;

        public bool isPlaying { get { return _startedAt >= 0 && (loop || Time.time - _startedAt < _playLength); } }
        public void Play() { _startedAt = Time.time; _playLength = clip != null ? clip.length : 0f; }
        public void Stop() { _startedAt = -1f; }
        /// <summary>
        /// Nothing is played here, whereas Unity plays the clip once at the scaled volume.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    /// <summary>A blank animation clip with a length.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public float time, speed = 1f;
        public string name;
        public float length { get { return clip != null ? clip.length : 0f; } }
    }

    /// <summary>Legacy animation: clips by name with their play state over time.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] private Dictionary<string, AnimationState> _states;
        [NonSerialized] private AnimationState _playing;
        [NonSerialized] private float _playStart;
        [NonSerialized] private Queue<string> _queue = new Queue<string>();

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (_states == null)
                    _states = clips.Where(c => c != null).GroupBy(c => c.name).ToDictionary(g => g.Key, g => new AnimationState { clip = g.First(), name = g.Key });
                return _states;
            }
        }

        public AnimationState this[string name] { get { AnimationState s; return States.TryGetValue(name, out s) ? s : null; } }
        public bool isPlaying { get { Advance(); return _playing != null; } }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            _playing = s;
            _playStart = Time.time - (s.speed < 0 ? s.length - s.time : s.time);
            return true;
        }

        public bool Play() { return clips.Count > 0 && Play(clips[0].name); }
        public void CrossFade(string name) { _queue.Clear(); Play(name); }
        /// <summary>
        /// The fade length is ignored and the switch happens at once, unlike Unity, which blends
        /// the two clips over fadeLength.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { CrossFade(name); }
        public void CrossFadeQueued(string name) { if (_playing == null) Play(name); else _queue.Enqueue(name); }
        public void Stop() { _playing = null; _queue.Clear(); }
        public void Blend(string name, float targetWeight, float fadeLength) { }

        public bool IsPlaying(string name)
        {
            Advance();
            return _playing != null && _playing.name == name;
        }

        private void Advance()
        {
            while (_playing != null && Time.time - _playStart >= _playing.length / Math.Max(Math.Abs(_playing.speed), 1e-3f))
            {
                float end = _playStart + _playing.length / Math.Max(Math.Abs(_playing.speed), 1e-3f);
                _playing = null;
                if (_queue.Count > 0 && Play(_queue.Dequeue())) _playStart = end;
            }
        }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>Animator: remembers the state it was told to play; its clips come from its controller.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] private string _state;

        public void Play(string stateName) { _state = stateName; }
        public void Play(int stateNameHash) { _state = stateNameHash.ToString(); }
        public void Play(string stateName, int layer, float normalizedTime) { _state = stateName; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { _state = stateName; }
        public void StartPlayback() { }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : new AnimationClip[0];
            // The first clip of the controller is returned whatever state was last played, unlike
            // Unity, which gives the clips of the state now playing.
            return clips.Take(1).Select(c => new AnimatorClipInfo { clip = c }).ToArray();
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop, playOnAwake = true;
        [NonSerialized] private float _startedAt = -1f;

        public bool isPlaying { get { return _startedAt >= 0 && (loop || Time.time - _startedAt < duration); } }
        public void Play() { _startedAt = Time.time; }
        public void Stop() { _startedAt = -1f; }
        internal void OnEnable() { if (playOnAwake) Play(); }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial;
        [NonSerialized] private Material _material;

        /// <summary>The renderer's own copy of its material, as Unity makes on first access.</summary>
        public Material material
        {
            get
            {
                if (_material == null) _material = sharedMaterial != null ? Object.Instantiate(sharedMaterial) : new Material();
                return _material;
            }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>A blank sprite: a name and a size.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>A curve through its keys, as Hermite segments between them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve() { keys = new Keyframe[0]; }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
                return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * dt * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
