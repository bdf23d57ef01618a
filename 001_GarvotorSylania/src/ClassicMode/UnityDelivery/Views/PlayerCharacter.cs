/*
 * Shows the player's board character by firing animator triggers, one each for on, off and unlock;
 * the trigger names must match parameters in the attached animator.
 */
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class PlayerCharacter : BoardCharacter {
        [SerializeField] private Animator animator;

        public override void TurnOn() {
            animator.SetTrigger("turnOn");
        }

        public override void TurnOff() {
            animator.SetTrigger("turnOff");
        }

        public override void Unlock() {
            animator.SetTrigger("unlock");
        }
    }
}
