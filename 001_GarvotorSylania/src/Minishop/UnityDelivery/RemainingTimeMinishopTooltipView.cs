/*
 * Counts down a pass's remaining time in a tooltip. Show stores the seconds, shows the object and
 * starts a one-second timer. Each tick rewrites the HH:MM:SS text and lowers the counter. The
 * subscription ends once a tick reports zero or less, and Hide turns the object off and disposes
 * the timer.
 */
using System;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Shared.Core;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Minishop.UnityDelivery
{
    public class RemainingTimeMinishopTooltipView : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI remainingTimeTextUI;
        private readonly Disposer disposer = new Disposer();

        private int remainingSeconds;

        public void Show(int remainingSeconds)
        {
            this.remainingSeconds = remainingSeconds;
            gameObject.SetActive(true);

            InitializeTimer();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            disposer.Dispose();
        }

        private void InitializeTimer()
        {
            // Any earlier timer is disposed first, so repeated Show calls do not leave two timers
            // lowering the same counter.
            disposer.Dispose();

            UpdateRemainingTime();

            Observable
                .Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .First(_ => UpdateRemainingTime() <= 0)
                .Subscribe()
                .AddTo(disposer);
        }


        private int UpdateRemainingTime()
        {
            var remainingTime = GetRemainingTime();

            var tiemSpan = TimeSpan.FromSeconds(remainingTime);
            // Days are dropped: 3725 s shows 01:02:05, while 90061 s shows only 01:01:01.
            var secondsText = string.Format("{0:D2}:{1:D2}:{2:D2}", tiemSpan.Hours, tiemSpan.Minutes, tiemSpan.Seconds);
            remainingTimeTextUI.text = secondsText;
            return remainingTime;
        }

        private int GetRemainingTime()
        {
            // The post-decrement returns the current value and then lowers it; a value of 3
            // returns 3 and leaves 2.
            return remainingSeconds--;
        }
    }
}
