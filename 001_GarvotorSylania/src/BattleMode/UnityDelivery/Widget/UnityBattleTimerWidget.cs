/*
 * Shows a battle countdown as text and makes it more urgent as time runs out. Each SetTime call
 * rewrites the label, switches a scale pulse on or off at the ten-second mark, and blends the text
 * colour from normal toward hurry. The hurryUp flag tracks whether the pulse is running, so it
 * only starts or stops on a change. Setup must supply a translator before any time under one
 * second is shown.
 */
using System;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.Widget
{
    public class UnityBattleTimerWidget : MonoBehaviour, BattleTimerWidget
    {
        /// <summary>
        /// At or below this many seconds the pulse runs. Colour blending also starts from this
        /// value.
        /// </summary>
        private const float SecondsToStartTweener = 10f;

        [SerializeField] private TextMeshProUGUI timerLabel;
        [SerializeField] private ScaleTweener scaleTweener;
        [SerializeField] private Color normalColor;
        [SerializeField] private Color hurryColor;
        
        private readonly Disposer subscriptions = Disposer.Create();
        private Translator translator;
        private bool hurryUp;

        private void OnEnable()
        {
            scaleTweener.transform.localScale = Vector3.one;
        }

        private void OnDisable()
        {
            ToggleTweener(false);
        }

        public void Setup(Translator translator)
        {
            this.translator = translator;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void SetTime(float seconds)
        {
            SetLabel(seconds);
            ToggleTweener(seconds <= SecondsToStartTweener);
            SetColor(seconds);
        }

        private void SetLabel(float seconds)
        {
            // Under one second a translated message replaces the digits, which would otherwise
            // read "00:00".
            if (seconds < 1)
            {
                timerLabel.text = translator.Translate("TID_almost_over");
            }
            else
            {
                var timeSpan = TimeSpan.FromSeconds(seconds);
                var formattedTime = CreateFormattedTime(timeSpan);
                timerLabel.text = formattedTime;
            }
        }

        private void ToggleTweener(bool newState)
        {
            // It acts only when the state changes, so repeated SetTime calls below ten seconds
            // never add another Play subscription.
            if (newState == hurryUp)
            {
                return;
            }

            hurryUp = newState;

            if (hurryUp)
            {
                subscriptions.Add(scaleTweener.Play().Subscribe());
            }
            else
            {
                // Disposing the subscriptions stops the pulse. The scale is then reset so the
                // label does not stay mid-animation.
                subscriptions.Dispose();
                scaleTweener.transform.localScale = Vector3.one;
            }
        }

        private void SetColor(float seconds)
        {
            // Color.Lerp clamps t to 0..1. At 10 seconds or more the text is normal, at 9.5
            // seconds it is a half blend, and at 9 seconds or less it is fully hurry.
            timerLabel.color = Color.Lerp(normalColor, hurryColor, SecondsToStartTweener - seconds);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private static string CreateFormattedTime(TimeSpan span)
        {
            // For example, 3725 seconds gives "01:02:05" and 125 seconds gives "02:05".
            return (int) span.TotalHours > 0 ? FormatTimeWithHours(span) : FormattedTimeWithoutHours(span);
        }

        private static string FormattedTimeWithoutHours(TimeSpan span)
        {
            return string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
        }

        private static string FormatTimeWithHours(TimeSpan span)
        {
            // Hours come from TotalHours, so whole days fold into the hour count. For example, 26
            // hours shows as "26:00:00".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int) span.TotalHours, span.Minutes, span.Seconds);
        }
    }
}
