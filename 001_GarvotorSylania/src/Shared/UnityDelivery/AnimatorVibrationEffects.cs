/*
 * Fires an impact vibration through VibrationService each time Vibrate is called.
 */
using Garvotor.Sylania.Utils.Vibration;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class AnimatorVibrationEffects : MonoBehaviour
    {
        public void Vibrate()
        {
            VibrationService.Vibrate(VibrationType.VIBRATION_IMPACT);
        }
    }
}
