/*
 * Abstract base for constraints that sit on a SkeletonUtilityBone. Each one registers with the
 * nearest SkeletonUtility on enable and unregisters on disable, and subclasses supply DoUpdate.
 */
using UnityEngine;

namespace Spine.Unity {
	[ExecuteInEditMode, RequireComponent(typeof(SkeletonUtilityBone))]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

        protected virtual void OnEnable() {
			utilBone = GetComponent<SkeletonUtilityBone>();
			// GetComponentInParent also checks this object itself; if nothing is found, the next
			// line throws.
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		protected virtual void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}
		public abstract void DoUpdate();
	}
}
