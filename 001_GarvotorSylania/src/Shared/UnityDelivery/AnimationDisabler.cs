/*
 * Turns on this GameObject's Animator each time the component is enabled, and turns it off when
 * OnAnimationFinish is called.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class AnimationDisabler : MonoBehaviour
    {
        private Animator animator;
        
        void Awake()
        {
            // Awake runs before the first OnEnable, so the Animator is already cached when
            // OnEnable uses it.
            animator = GetComponent<Animator>();
        }

        void OnEnable()
        {
            animator.enabled = true;
        }

        public void OnAnimationFinish()
        {
            animator.enabled = false;
        }
    }
}
