// Stand-in for the Unity 4 engine (UnityEngine): the built-in components. There is no renderer and no
// sound: art is blank, and playing an animation, a sound or particles only records its name.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueueMode { CompleteOthers, PlayNow }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class AnimationState
    {
        public string name;
        public float speed = 1f, normalizedTime, time, length = 1f, weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
    }

    /// <summary>Keeps each named state's speed and normalizedTime; playing records the name.</summary>
    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public string lastPlayed;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        /// <summary>
        /// This is always false here, as is IsPlaying(name); Unity gives true while an animation
        /// plays.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public bool IsPlaying(string name) { return false; }
        public bool Play() { lastPlayed = clip != null ? clip.name : lastPlayed; return true; }
        public bool Play(string name) { lastPlayed = name; this[name].enabled = true; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public bool Play(PlayMode mode) { return Play(); }
        public AnimationState PlayQueued(string name) { Play(name); return this[name]; }
        public AnimationState PlayQueued(string name, QueueMode mode) { return PlayQueued(name); }
        public AnimationState PlayQueued(string name, QueueMode mode, PlayMode p) { return PlayQueued(name); }
        public void CrossFade(string name) { Play(name); }
        public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; }
        public void Stop(string name) { this[name].enabled = false; }
        public void Sample() { }
        public void AddClip(AnimationClip c, string name) { this[name].length = c != null ? c.length : 1f; }
        /// <summary>
        /// Any name gives a new clip here, unlike Unity, which returns null for a name with no
        /// clip.
        /// </summary>
        public AnimationClip GetClip(string name) { return new AnimationClip { name = name }; }
    }

    public class Animator : Behaviour
    {
        public string lastPlayed;
        public float speed = 1f;
        public void Play(string name) { lastPlayed = name; }
        public void Play(string name, int layer) { lastPlayed = name; }
        public void Play(string name, int layer, float t) { lastPlayed = name; }
        public void SetTrigger(string name) { lastPlayed = name; }
        public void SetBool(string name, bool v) { }
        public void SetInteger(string name, int v) { }
        public void SetFloat(string name, float v) { }
    }

    /// <summary>Plays nothing; what was played audibly (volume above 0, not muted) is recorded in
    /// <see cref="Played"/>, a looping source marked " (loop)".</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        bool playing;
        /// <summary>
        /// A non-looping clip with a positive length stays playing until Stop or Pause; Unity turns
        /// isPlaying false once the clip ends.
        /// </summary>
        public bool isPlaying { get { return playing && (loop || clip == null || clip.length > 0); } }
        public void Play() { playing = true; if (volume > 0 && !mute) Played.Add((clip != null ? clip.name : name) + (loop ? " (loop)" : "")); }
        public void Play(ulong delay) { Play(); }
        public void PlayOneShot(AudioClip c) { if (volume > 0 && !mute) Played.Add(c != null ? c.name : name); }
        public void PlayOneShot(AudioClip c, float v) { PlayOneShot(c); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override string ScreenText { get { return enabled && sprite != null ? "[" + sprite.name + "]" : null; } }
    }
    public class LineRenderer : Renderer
    {
        public readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public void SetPosition(int i, Vector3 p) { positions[i] = p; }
        /// <summary>
        /// Vertex count, width and colours are ignored here; Unity applies them to the line.
        /// </summary>
        public void SetVertexCount(int n) { }
        public void SetWidth(float a, float b) { }
        public void SetColors(Color a, Color b) { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
        public float characterSize = 1f;
        public override string ScreenText { get { return string.IsNullOrEmpty(text) ? null : text; } }
    }

    /// <summary>A box the size of <see cref="size"/> × the object's scale, centred on the object; the raycast tests it.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); } }
    }
    /// <summary>
    /// center is kept, but the bounds above ignore it, whereas Unity offsets the box by it.
    /// </summary>
    public class BoxCollider : Collider { public Vector3 center; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, useGravity = true;
        /// <summary>
        /// Every overload adds the force straight to velocity, whatever the mode, mass or time
        /// step; Unity applies it in the physics step by mode, dividing by mass for Force and
        /// Impulse.
        /// </summary>
        public void AddForce(Vector3 f) { velocity += f; }
        public void AddForce(Vector3 f, ForceMode m) { velocity += f; }
        public void AddForce(float x, float y, float z, ForceMode m) { velocity += new Vector3(x, y, z); }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 1f, startSize = 1f, startLifetime = 1f, startRotation;
        public Color startColor = Color.white;
        public bool loop;
        public int emitted;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Play(bool children) { Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool children) { Stop(); }
        public void Clear() { }
        public void Emit(int n) { emitted += n; }
    }

    /// <summary>Screen points are world points here: the host feeds input in world coordinates.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f, fieldOfView = 60f, depth;
        public bool orthographic = true;
        public int cullingMask = -1;
        /// <summary>
        /// The camera is found by the object name "Main Camera", and a missing object throws; Unity
        /// takes the first enabled camera tagged MainCamera and gives null when there is none.
        /// </summary>
        public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -1000f), Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
    }
}
