/*
 * Defines the three operations that every board character must implement: turning it on, turning
 * it off and unlocking it.
 */
using UnityEngine;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    public abstract class BoardCharacter : MonoBehaviour
    {
        public abstract void TurnOn();
        public abstract void TurnOff();
        public abstract void Unlock();
    }
}
