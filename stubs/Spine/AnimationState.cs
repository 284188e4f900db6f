// Stand-in for the Spine runtime (Esoteric Software, spine-csharp): AnimationState plays named
// animations on tracks on the frame clock. An animation lasts the time its SkeletonDataAsset gives
// it; with no skeleton data (the usual case here) every animation lasts
// SkeletonDataAsset.DefaultAnimationDuration, 1 s. Complete (the entry's, then the state's) fires each time an animation reaches
// its end (again on every loop of a looping one); a non-looping animation then ends: End fires
// while it is still the track's current entry, and the track is cleared. End also fires for an
// entry replaced by SetAnimation or removed by ClearTrack(s). Without event data no Event fires.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public readonly string name;
        public readonly float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }
    }

    /// <summary>An animation playing on a track.</summary>
    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal float time;

        public readonly Animation animation;
        public bool loop;

        public event AnimationState.CompleteDelegate Complete;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            this.animation = animation;
            this.loop = loop;
        }

        internal void OnComplete(AnimationState state, int loopCount)
        {
            if (Complete != null) Complete(state, trackIndex, loopCount);
        }
    }

    public class EventData
    {
        public string Name { get; private set; }
    }

    /// <summary>A key of an animation's event timeline, fired when the animation passes it.</summary>
    public class Event
    {
        public EventData Data { get; private set; }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        readonly Func<string, Animation> findAnimation;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(Func<string, Animation> findAnimation)
        {
            this.findAnimation = findAnimation;
        }

        /// <summary>The entry playing on that track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays the animation of that name on the track from its start, ending what played there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            var entry = new TrackEntry(trackIndex, findAnimation(animationName), loop);
            TrackEntry old = GetCurrent(trackIndex);
            if (old != null && End != null) End(this, trackIndex);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            if (Start != null) Start(this, trackIndex);
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry == null) return;
            if (End != null) End(this, trackIndex);
            if (GetCurrent(trackIndex) == entry) tracks[trackIndex] = null;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
            tracks.Clear();
        }

        /// <summary>Advances every track by delta seconds, firing Complete and End as animations end.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float last = entry.time;
                entry.time += delta;
                // A zero duration counts as 1e-4 s, so a looping zero-length animation fires
                // Complete some 10,000 times a second.
                float duration = Math.Max(entry.animation.duration, 1e-4f);
                int lastCount = (int)(last / duration);
                int count = (int)(entry.time / duration);
                if (entry.loop)
                {
                    // Complete fires once for every loop passed in this update: at 1 s a loop,
                    // time 0.5 plus delta 2.0 gives counts 1 and 2. Spine fires it at most once
                    // per update.
                    for (int n = lastCount + 1; n <= count && GetCurrent(i) == entry; n++)
                    {
                        entry.OnComplete(this, n);
                        if (Complete != null) Complete(this, i, n);
                    }
                }
                else if (last < duration && entry.time >= duration)
                {
                    entry.OnComplete(this, 1);
                    if (Complete != null) Complete(this, i, 1);
                    if (GetCurrent(i) == entry && !entry.loop) ClearTrack(i);
                }
            }
        }

        /// <summary>Poses the skeleton with the current entry of each track.</summary>
        internal void Apply(Skeleton skeleton)
        {
            foreach (TrackEntry entry in tracks)
            {
                if (entry != null) skeleton.Pose(entry.trackIndex, entry.animation, entry.time);
            }
        }
    }
}
