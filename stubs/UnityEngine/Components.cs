// Plain stand-in of the Unity engine: renderers, materials, audio, particles, cameras and the Animator.
// They hold their state and do no output; the Animator plays the clips its controller declares and sends
// their AnimationEvents at their time.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only the Animator moves in time: each Tick clears the triggers taken since the last one,
    /// advances the playing clip by dt times speed, sends each event whose time lies in the span
    /// just covered, and drops the clip at its length.
    /// </summary>
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material() { }
        /// <summary>
        /// Copies only the color and main texture, whereas Unity's copy constructor also copies
        /// float, color and offset properties and keywords.
        /// </summary>
        public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }

        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string property, float value) => properties[property] = value;
        public void SetColor(string property, Color value) => properties[property] = value;
        public void SetTextureOffset(string property, Vector2 offset) => properties[property + "_Offset"] = offset;
        public Vector2 GetTextureOffset(string property) => properties.TryGetValue(property + "_Offset", out object v) ? (Vector2)v : Vector2.zero;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        Material[] instanced;
        public Material[] sharedMaterials = { new Material() };

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>The first access makes copies for this renderer, as Unity does.</summary>
        public Material[] materials
        {
            get { return instanced ??= sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray(); }
            set { instanced = value; }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;
        public Color startColor, endColor;

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length)
                positionCount = index + 1;
            positions[index] = position;
        }

        public void SetPositions(Vector3[] newPositions) => positions = (Vector3[])newPositions.Clone();
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth, endWidth;
    }

    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.SceneObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c && c.enabled)
                            return c;
                    }
                return null;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool mute;
        public bool loop;
        bool playing;
        public AudioClip lastOneShot;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip oneShot) => lastOneShot = oneShot;
        /// <summary>
        /// volumeScale is ignored and only the clip is recorded, whereas Unity plays it over the
        /// current sound at that scale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => lastOneShot = oneShot;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        float emissionRate = 10f;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
        public void Clear() { }
        public EmissionModule emission => new EmissionModule(this);

        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public MinMaxCurve rate
            {
                get { return new MinMaxCurve(system.emissionRate); }
                set { system.emissionRate = value.constant; }
            }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string clipName;

        public bool IsName(string name) => clipName == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public float speed = 1f;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        AnimationClip playing;
        float clipTime;
        readonly HashSet<string> takenTriggers = new HashSet<string>();

        /// <summary>
        /// A true bool starts the controller's clip of the same name, whereas Unity changes state
        /// only through the transitions its controller defines.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value)
                Play(name);
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>Sets the trigger; when it starts its clip, the transition taken consumes it at the animator's next update.</summary>
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            Play(name);
            if (playing?.name == name)
                takenTriggers.Add(name);
        }

        public void ResetTrigger(string name) => parameters[name] = false;

        /// <summary>Starts the controller's clip of that name, if it has one and it is not already playing.</summary>
        public void Play(string clipName)
        {
            AnimationClip clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c != null && c.name == clipName);
            if (clip == null || clip == playing)
                return;
            if (parameters == null)
                parameters = new Dictionary<string, object>();
            playing = clip;
            clipTime = 0;
            Fire(-1, 0);
        }

        /// <summary>
        /// layerIndex is ignored and IsName matches the playing clip's name, whereas Unity reports
        /// the given layer's state by its state name.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { clipName = playing?.name };
        }

        internal override void Tick(float dt)
        {
            foreach (string trigger in takenTriggers)
                parameters[trigger] = false;
            takenTriggers.Clear();
            if (playing == null)
                return;
            float before = clipTime;
            clipTime += dt * speed;
            AnimationClip clip = playing;
            Fire(before, clipTime);
            if (playing == clip && clipTime >= clip.length)
                playing = null;
        }

        void Fire(float after, float upTo)
        {
            AnimationClip clip = playing;
            foreach (AnimationEvent e in clip.events)
                if (e.time > after && e.time <= upTo && playing == clip && Alive)
                    gameObject.SendMessage(e.functionName, e);
        }
    }
}
