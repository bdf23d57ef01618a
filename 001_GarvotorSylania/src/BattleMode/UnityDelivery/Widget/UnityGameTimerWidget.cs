/*
 * Shows a battle countdown as mm:ss, or as hh:mm:ss once at least an hour remains, and turns its
 * timer object on or off on request. On Awake it passes itself to BattleModePresenterProvider.For.
 * It raises OnShow and OnHide as Unity enables and disables the component's GameObject.
 */
using System;
using Garvotor.Sylania.BattleMode.Infraestructure.Provider;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.Widget
{
    public class UnityGameTimerWidget : MonoBehaviour, GameTimerWidget
    {
        [SerializeField] private GameObject battleTimer;
        [SerializeField] private TextMeshProUGUI battleTimerLabel;

        private void Awake()
        {
            BattleModePresenterProvider.For(this);
        }

        public event Action OnShow;
        public event Action OnHide;

        public void ShowTimer(int remainingSeconds)
        {
            // Negative input is clamped to zero, so an overdue timer reads 00:00 instead of a
            // negative span.
            var remainingTimeSeconds = Mathf.Max(0, remainingSeconds);
            battleTimer.SetActive(true);
            var span = TimeSpan.FromSeconds(remainingTimeSeconds);
            var formattedTime = CreateFormattedTime(span);
            battleTimerLabel.text = formattedTime;
        }

        public void HideTimer()
        {
            battleTimer.SetActive(false);
        }

        private static string CreateFormattedTime(TimeSpan span)
        {
            // The format depends on truncated TotalHours: 125 seconds gives 0 and "02:05", while
            // 3725 seconds gives 1 and "01:02:05".
            return (int) span.TotalHours > 0 ? FormatTimeWithHours(span) : FormattedTimeWithoutHours(span);
        }

        private void OnEnable()
        {
            OnShow.Invoke();
        }

        private void OnDisable()
        {
            OnHide.Invoke();
        }

        private static string FormatTimeWithHours(TimeSpan span)
        {
            // Because the hour field uses TotalHours rather than Hours, whole days stay in it, so
            // 90000 seconds shows "25:00:00".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int) span.TotalHours, span.Minutes, span.Seconds);
        }

        private static string FormattedTimeWithoutHours(TimeSpan span)
        {
            return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }
    }
}
