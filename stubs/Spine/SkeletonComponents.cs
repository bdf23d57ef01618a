// Stands in for the Spine runtime's Unity components (SkeletonAnimation, SkeletonAnimator, SkeletonGraphic,
// SkeletonUtility, SkeletonUtilityBone) and the Spine field attributes the project's own Spine.Unity files lack.
// Plain: each holds an empty skeleton and its time scale; nothing is animated or drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    /// <summary>
    /// Each component makes its Skeleton and AnimationState empty on first read instead of building
    /// them from skeleton data as Spine does, so their skeletons have no slots and nothing plays.
    /// </summary>
    public class SkeletonRenderer : MonoBehaviour
    {
        [System.NonSerialized]
        private Skeleton skeletonModel;

        public float timeScale = 1f;

        public Skeleton skeleton
        {
            get { return skeletonModel ?? (skeletonModel = new Skeleton()); }
        }

        public Skeleton Skeleton
        {
            get { return skeleton; }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized]
        private AnimationState animationState;

        public AnimationState state
        {
            get { return animationState ?? (animationState = new AnimationState()); }
        }

        public AnimationState AnimationState
        {
            get { return state; }
        }
    }

    public class SkeletonAnimator : SkeletonRenderer
    {
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [System.NonSerialized]
        private Skeleton skeletonModel;
        [System.NonSerialized]
        private AnimationState animationState;

        public float timeScale = 1f;

        public Skeleton Skeleton
        {
            get { return skeletonModel ?? (skeletonModel = new Skeleton()); }
        }

        public AnimationState AnimationState
        {
            get { return animationState ?? (animationState = new AnimationState()); }
        }
    }

    public class SkeletonUtility : MonoBehaviour
    {
        [System.NonSerialized]
        private readonly List<SkeletonUtilityConstraint> constraints = new List<SkeletonUtilityConstraint>();

        public void RegisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraints.Add(constraint);
        }

        public void UnregisterConstraint(SkeletonUtilityConstraint constraint)
        {
            constraints.Remove(constraint);
        }
    }

    public class SkeletonUtilityBone : MonoBehaviour
    {
    }

    public class SpineSlot : SpineAttributeBase
    {
    }

    public class SpineAttachment : SpineAttributeBase
    {
        public readonly bool returnAttachmentPath;

        /// <summary>
        /// currentSkinOnly is ignored here, while Spine's attribute keeps it in a field of that
        /// name.
        /// </summary>
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false)
        {
            this.returnAttachmentPath = returnAttachmentPath;
        }
    }
}
