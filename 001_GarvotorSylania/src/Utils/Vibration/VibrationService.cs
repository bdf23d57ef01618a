/*
 * Routes vibration requests to one static Vibrator chosen by SetEnabled: the Android vibrator when
 * enabled, the logging-only default when disabled. The static constructor enables vibration, so it
 * stays on until something turns it off.
 */
using UnityEngine;

namespace Garvotor.Sylania.Utils.Vibration
{
    public class VibrationService
    {
        static Vibrator vibrator;

        static VibrationService()
        {
            SetEnabled(true);
        }

        public static void SetEnabled(bool enabled)
        {
            vibrator = enabled ? GetVibration() : new DefaultVibrator();
        }

        static Vibrator GetVibration()
        {
            // This returns the Android vibrator on every platform.
            return new AndroidVibrator();
        }

        public static void Vibrate(VibrationType type)
        {
            // A type that matches none of these checks does nothing.
            if (type == VibrationType.VIBRATION_SELECTION)
                vibrator.VibrateSelection();
            if (type == VibrationType.VIBRATION_IMPACT)
                vibrator.VibrateImpact();
            if (type == VibrationType.VIBRATION_SUCCESS)
                vibrator.VibrateSuccess();
            if (type == VibrationType.VIBRATION_WARNING)
                vibrator.VibrateWarning();
            if (type == VibrationType.VIBRATION_ERROR)
                vibrator.VibrateError();

        }
    }
}
