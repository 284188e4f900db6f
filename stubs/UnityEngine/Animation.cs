// Stand-in for Unity's animation (Unity engine): the legacy Animation with its AnimationStates and
// AnimationClips, and the Animator with its parameters and current state. Nothing moves; a played
// clip runs on the frame clock and stops when its length has passed. A clip the missing scene
// content would hold is made blank, of length 0, when first named.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        /// <summary>Seconds; 0 for a blank clip.</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>One clip of a legacy Animation, timed on the frame clock.</summary>
    public sealed class AnimationState
    {
        readonly Animation owner;
        float baseTime, baseClock;
        float speedValue = 1f;
        WrapMode wrap;
        internal bool playing;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            wrap = clip.wrapMode;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip.length; } }

        public WrapMode wrapMode
        {
            get { return wrap != WrapMode.Default ? wrap : owner.wrapMode; }
            set { wrap = value; }
        }

        public float speed
        {
            get { return speedValue; }
            set
            {
                baseTime = time;
                baseClock = Time.time;
                speedValue = value;
            }
        }

        public float time
        {
            get { return playing ? baseTime + (Time.time - baseClock) * speedValue : baseTime; }
            set
            {
                baseTime = value;
                baseClock = Time.time;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 1f; }
            set { time = value * length; }
        }

        internal void Start()
        {
            playing = true;
            baseTime = speedValue < 0f ? length : 0f;
            baseClock = Time.time;
        }

        /// <summary>Still running: a Once or Default clip ends when its length has passed.</summary>
        internal bool Running()
        {
            if (!playing) return false;
            WrapMode mode = wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
            float t = time;
            if ((speedValue >= 0f && t < length) || (speedValue < 0f && t > 0f)) return true;
            playing = false;
            baseTime = speedValue >= 0f ? length : 0f;
            return false;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip defaultClip;

        public WrapMode wrapMode { get; set; }

        /// <summary>The default clip.</summary>
        public AnimationClip clip
        {
            get { return defaultClip; }
            set
            {
                defaultClip = value;
                if (value != null && State(value.name) == null) AddClip(value, value.name);
            }
        }

        public bool isPlaying { get { return states.Any(s => s.Running()); } }

        /// <summary>The state of that name (made with a blank clip if the clip is not here).</summary>
        public AnimationState this[string name] { get { return StateOrBlank(name); } }

        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

        AnimationState State(string name) { return states.FirstOrDefault(s => s.name == name); }

        AnimationState StateOrBlank(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            AnimationState s = State(name);
            if (s == null)
            {
                s = new AnimationState(this, new AnimationClip { name = name }, name);
                states.Add(s);
            }
            return s;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(this, clip, newName));
        }

        /// <summary>The clip of that name held here, or null.</summary>
        public AnimationClip GetClip(string name) { return State(name)?.clip; }

        /// <summary>Plays the default clip (or the first held); false when there is none.</summary>
        public bool Play()
        {
            AnimationState s = defaultClip != null ? StateOrBlank(defaultClip.name) : states.FirstOrDefault();
            return s != null && Play(s.name);
        }

        /// <summary>Plays that clip from its start, stopping the others.</summary>
        public bool Play(string animation)
        {
            AnimationState s = StateOrBlank(animation);
            if (s == null) return false;
            foreach (AnimationState other in states) other.playing = false;
            s.Start();
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) s.playing = false;
        }

        public void Stop(string name)
        {
            AnimationState s = State(name);
            if (s != null) s.playing = false;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name);
            return s != null && s.Running();
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string current;
        float playedAt, startTime;

        public float speed { get; set; } = 1f;

        /// <summary>The controller; its clips give the states their lengths.</summary>
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            current = stateName;
            playedAt = Time.time;
            startTime = ClipLength(stateName) * (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        float ClipLength(string name)
        {
            AnimationClip c = runtimeAnimatorController?.animationClips.FirstOrDefault(x => x != null && x.name == name);
            return c != null ? c.length : 0f;
        }

        // --- parameters

        T Get<T>(string name) { return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
    }
}
