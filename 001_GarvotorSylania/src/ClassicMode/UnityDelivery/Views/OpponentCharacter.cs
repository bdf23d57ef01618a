/*
 * Shows an opponent's board character by switching between two child objects, an "on" object and
 * an "off" object, and never keeps both active. Unlocking has no state of its own and looks the
 * same as turning on.
 */
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public class OpponentCharacter : BoardCharacter {
        [SerializeField] private GameObject off;
        [SerializeField] private GameObject on;

        /// <summary>
        /// turn character on
        /// </summary>
        public override void TurnOn() {
            on.SetActive(true);
            off.SetActive(false);
        }

        /// <summary>
        /// turn character off
        /// </summary>
        public override void TurnOff() {
            off.SetActive(true);
            on.SetActive(false);
        }

        /// <summary>
        /// An opponent character has no separate unlocked look, so Unlock reuses TurnOn.
        /// </summary>
        public override void Unlock() {
            TurnOn();
        }
    }
}
