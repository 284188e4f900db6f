// Stand-in for the Spine runtime (Esoteric Software, spine-csharp): Skeleton keeps the pose that the
// animation state gave it (which animation at which time, per track; no bone data here) and goes
// back to its setup pose on SetToSetupPose. ExposedList and AtlasPage are the plain containers the
// game's own Spine declarations name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<int, KeyValuePair<Animation, float>> pose = new Dictionary<int, KeyValuePair<Animation, float>>();

        /// <summary>Puts every bone and slot back to the setup pose: no animation shows any more.</summary>
        public void SetToSetupPose()
        {
            pose.Clear();
        }

        internal void Pose(int trackIndex, Animation animation, float time)
        {
            pose[trackIndex] = new KeyValuePair<Animation, float>(animation, time);
        }
    }

    /// <summary>A list whose backing array is open to the caller.</summary>
    public class ExposedList<T> : IEnumerable<T>
    {
        public T[] Items = new T[4];
        public int Count;

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return Items[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A page (texture) of a texture atlas.</summary>
    public class AtlasPage
    {
    }
}
