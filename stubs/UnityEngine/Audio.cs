// Stand-in for Unity's audio (Unity engine): AudioClip and AudioSource keep their values; nothing
// is heard. A source plays on the frame clock: isPlaying stays true until the clip's length has
// passed (a looping clip, or a clip of unknown length such as a blank one, until Stop).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip() {}

        public int samples { get; private set; }
        public int frequency { get; private set; } = 44100;

        /// <summary>The length in seconds; 0 when unknown (a blank clip).</summary>
        public float length { get { return frequency == 0 ? 0f : (float)samples / frequency; } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, oneShotUntil = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>True while a clip plays: until its length has passed on the frame clock, or until Stop.</summary>
        public bool isPlaying
        {
            get
            {
                if (oneShotUntil >= 0f && Time.time < oneShotUntil) return true;
                if (!playing || paused) return false;
                // A clip of zero length reports playing until Stop, where Unity stops once the
                // clip's samples run out.
                if (loop || clip == null || clip.length <= 0f) return true;
                if (Time.time - startedAt < clip.length) return true;
                playing = false;
                return false;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = paused = false;
            oneShotUntil = -1f;
        }

        public void Pause()
        {
            if (playing) paused = true;
        }

        /// <summary>Plays a clip over what plays; the source reports playing for that clip's length.</summary>
        public void PlayOneShot(AudioClip shot)
        {
            if (shot == null) return;
            oneShotUntil = Math.Max(oneShotUntil, Time.time + shot.length);
        }
    }
}
