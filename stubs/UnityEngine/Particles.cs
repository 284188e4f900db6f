// Stand-in for Unity's particles (Unity engine): ParticleSystem and the legacy ParticleEmitter keep
// their play state on the frame clock; no particle is drawn.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool playing;
        float startedAt;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;

        /// <summary>Playing from Play until Stop; a system that does not loop stops when its duration has passed.</summary>
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Time.time - startedAt >= duration) playing = false;
                return playing;
            }
        }

        /// <summary>Plays this system and the ones below it.</summary>
        public void Play() { Play(true); }

        /// <summary>Plays this system, and the ones below it when withChildren.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                if (!p.isPlaying) p.startedAt = Time.time;
                p.playing = true;
            }
        }

        /// <summary>Stops this system and the ones below it.</summary>
        public void Stop() { Stop(true); }

        /// <summary>Stops this system, and the ones below it when withChildren.</summary>
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) p.playing = false;
        }
    }

    /// <summary>The legacy emitter: emits while emit is on; ClearParticles removes what it emitted.</summary>
    public class ParticleEmitter : Component
    {
        float clearedAt;

        public bool emit { get; set; } = true;

        public void ClearParticles() { clearedAt = Time.time; }
    }
}
