/*
 * Implements each vibration type as a log line with an iOS prefix, and the device does not vibrate
 * here.
 */
using UnityEngine;

namespace Garvotor.Sylania.Utils.Vibration
{
    public class iOSVibrator : Vibrator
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
            Execute("VibrationSuccess");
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
        /// Each public method passes a fixed name, so the log shows which of the five types was
        /// requested.
        /// </summary>
        private void Execute(string vibrationType)
        {
            Debug.Log("iOS Vibration: " + vibrationType);
        }
    }
}
