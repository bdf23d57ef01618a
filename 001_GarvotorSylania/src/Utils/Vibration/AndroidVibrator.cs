/*
 * Drives the Android vibrator system service through the Unity Java bridge and logs each request.
 * Each pattern is one or more pulses of a few milliseconds. Patterns with several pulses chain
 * them with UniRx delays, so the call returns at once and the later pulses fire on a timer.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Utils.Vibration
{
    public class AndroidVibrator : Vibrator
    {

        private static class InternalVibration
        {
            /// <summary>
            /// This is looked up once, on first use of InternalVibration, and stays null if the
            /// lookup throws.
            /// </summary>
            private static readonly AndroidJavaObject androidVibration;

            static InternalVibration()
            {
                try
                {
                    var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    androidVibration = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", "vibrator");
                }
                catch (Exception) { }
            }

            public static void Execute(long milliseconds)
            {
                // Exceptions are swallowed here, including one from calling on a null
                // androidVibration, so a failed vibration never reaches the caller.
                try
                {
                    // The vibrate method takes its duration in milliseconds.
                    androidVibration.Call("vibrate", milliseconds);
                }
                catch (Exception) { }
            }
        }

        public void VibrateSelection()
        {
            Debug.Log("Android Vibration: VibrationSelection");
            InternalVibration.Execute(2);
        }

        public void VibrateImpact()
        {
            Debug.Log("Android Vibration: VibrationImpact");
            InternalVibration.Execute(15);
        }

        public void VibrateSuccess()
        {
            Debug.Log("Android Vibration: VibrationSucess");
            // Sends pulses of 10 ms and then 22 ms, with the second starting 0.15 s after the
            // first. The subscription is not kept, so the pattern cannot be cancelled.
            Observable.ReturnUnit().
                Do(_ => InternalVibration.Execute(10)).
                Delay(TimeSpan.FromSeconds(0.15)).
                Do(_ => InternalVibration.Execute(22)).
                Subscribe();
        }

        public void VibrateWarning()
        {
            Debug.Log("Android Vibration: VibrationWarning");
            Observable.ReturnUnit().
                Do(_ => InternalVibration.Execute(8)).
                Delay(TimeSpan.FromSeconds(0.2)).
                Do(_ => InternalVibration.Execute(20)).
                Subscribe();
        }

        public void VibrateError()
        {
            Debug.Log("Android Vibration: VibrationError");
            // Sends three pulses of 5, 12 and 20 ms. Each Delay adds 0.1 s, so the last pulse
            // starts about 0.2 s after the first.
            Observable.ReturnUnit().
                Do(_ => InternalVibration.Execute(5)).
                Delay(TimeSpan.FromSeconds(0.1)).
                Do(_ => InternalVibration.Execute(12)).
                Delay(TimeSpan.FromSeconds(0.1)).
                Do(_ => InternalVibration.Execute(20)).
                Subscribe();
        }
    }
}
