using System;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Translation;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Inventory.UnityDelivery.Widgets
{
    /// <summary>
    /// Shows the lives count and the countdown to the next refill, or that lives are full or
    /// infinite.
    /// </summary>
    public class UnityLivesCounterWidget : MonoBehaviour, LivesCounterWidget
    {
        [SerializeField] private TextMeshProUGUI livesAmountText;
        [SerializeField] private TextMeshProUGUI timerText;
        [SerializeField] private GameObject fullLabel;
        [SerializeField] private GameObject infiniteLivesIcon;

        public void SetUp(Translator translator)
        {
            // The labels' texts come with the prefab.
        }

        public void Show(int currentAmountOfLives)
        {
            livesAmountText.text = currentAmountOfLives.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Counts down once a second from seconds to zero, showing and emitting the seconds left.
        /// </summary>
        public IObservable<int> StartTimer(int seconds)
        {
            fullLabel.SetActive(false);
            timerText.gameObject.SetActive(true);
            return Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(1))
                .Select(elapsed => seconds - (int) elapsed)
                .TakeWhile(left => left >= 0)
                .Do(ShowTime);
        }

        public void SetFull()
        {
            timerText.gameObject.SetActive(false);
            fullLabel.SetActive(true);
        }

        public void ToggleInfiniteLives(bool isActive)
        {
            infiniteLivesIcon.SetActive(isActive);
            livesAmountText.gameObject.SetActive(!isActive);
        }

        private void ShowTime(int secondsLeft)
        {
            var time = TimeSpan.FromSeconds(secondsLeft);
            timerText.text = string.Format("{0:00}:{1:00}", (int) time.TotalMinutes, time.Seconds);
        }
    }
}
