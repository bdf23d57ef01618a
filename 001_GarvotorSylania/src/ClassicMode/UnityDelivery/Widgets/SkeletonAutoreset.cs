/*
 * At startup, finds the Spine animation state on the same GameObject and hooks it, so every
 * animation start first resets the skeleton to its setup pose and clears bone and slot values left
 * by the previous animation.
 */
using UnityEngine;
using Spine.Unity;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class SkeletonAutoreset : MonoBehaviour
    {
        void Start()
        {
            SkeletonAnimation skeletonAnim = this.GetComponent<SkeletonAnimation>();
            if (skeletonAnim == null)
            {
                Debug.Log("SkeletonAutoreset uses GetComponent and needs to be attached on the same GameObject as the SkeletonAnimation component.");
                return;
            }
            Spine.Skeleton skeleton = skeletonAnim.skeleton;
            if (skeleton == null)
                return;
            Spine.AnimationState state = skeletonAnim.state;
            if (state == null)
                return;

            state.Start += delegate {
                skeleton.SetToSetupPose();
            };
        }
    }
}
