/*
 * Implements every vibration as a log line only. VibrationService uses it when vibration is
 * disabled, so callers need no separate check for that case.
 */
using UnityEngine;

namespace Garvotor.Sylania.Utils.Vibration
{
    public class DefaultVibrator : Vibrator
    {
        public void VibrateSelection()
        {
            Execute("VibrationSelection");
        }

        public void VibrateImpact()
        {
            Execute("VibrationImpact");
        }

        public void VibrateSuccess()
        {
            Execute("VibrationSucess");
        }

        public void VibrateWarning()
        {
            Execute("VibrationWarning");
        }

        public void VibrateError()
        {
            Execute("VibrationError");
        }

        /// <summary>
        /// The Default prefix shows in the log which vibrator handled the request.
        /// </summary>
        private void Execute(string vibrationType)
        {
            Debug.Log("Default Vibration: " + vibrationType);
        }
    }
}
