// Stand-in for the Spine runtime for Unity (Esoteric Software, spine-unity): SkeletonAnimation, the
// component that owns a Skeleton and an AnimationState and steps them once a frame on the frame
// clock (Time.deltaTime times timeScale); SkeletonDataAsset, which gives each animation its length;
// the SpineAnimation inspector attribute. Skeleton data files are not read: an animation that the
// asset does not know lasts SkeletonDataAsset.DefaultAnimationDuration (1 s).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        /// <summary>The length of an animation that no skeleton data describes.</summary>
        public const float DefaultAnimationDuration = 1f;

        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        /// <summary>The animation of that name (made with the default length on first use).</summary>
        internal Animation FindAnimation(string name)
        {
            if (!animations.TryGetValue(name, out Animation found))
            {
                found = new Animation(name, DefaultAnimationDuration);
                animations[name] = found;
            }
            return found;
        }
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>The speed of the animations (1 is normal).</summary>
        public float timeScale = 1f;

        /// <summary>Whether the starting animation (AnimationName) loops.</summary>
        public bool loop;

        [SerializeField]
        [SpineAnimation]
        string _animationName;

        Skeleton skeletonRef;
        AnimationState stateRef;
        SkeletonDataAsset ownData;

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return skeletonRef;
            }
        }

        public AnimationState state
        {
            get
            {
                Initialize(false);
                return stateRef;
            }
        }

        /// <summary>Makes the skeleton and the animation state (again when overwrite), then starts
        /// the starting animation if one is named.</summary>
        public void Initialize(bool overwrite)
        {
            if (stateRef != null && !overwrite) return;
            skeletonRef = new Skeleton();
            stateRef = new AnimationState(FindAnimation);
            if (!string.IsNullOrEmpty(_animationName)) stateRef.SetAnimation(0, _animationName, loop);
        }

        Animation FindAnimation(string name)
        {
            if (skeletonDataAsset != null) return skeletonDataAsset.FindAnimation(name);
            if (ownData == null) ownData = new SkeletonDataAsset();
            return ownData.FindAnimation(name);
        }

        void Awake()
        {
            Initialize(false);
        }

        void Update()
        {
            if (stateRef == null) return;
            stateRef.Update(Time.deltaTime * timeScale);
            stateRef.Apply(skeletonRef);
        }
    }

    /// <summary>Marks a string field as the name of a Spine animation (for the inspector).</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineAnimation : PropertyAttribute
    {
        public readonly string startsWith;
        public readonly string dataField;

        public SpineAnimation(string startsWith = "", string dataField = "")
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
        }
    }
}
