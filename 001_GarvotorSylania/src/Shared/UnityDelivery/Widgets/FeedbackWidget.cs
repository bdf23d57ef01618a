/*
 * Shows a short, colored, localized feedback message with a sound for correct, incorrect,
 * second-chance and time-up answers. Setup must provide the SoundPlayer before any Show method is
 * called, because each one plays its clip first. Every Show method sets the text and color and
 * starts the scale and alpha tweens without waiting on them. It then returns a one-second timer
 * the caller can wait on. HideFeedback only deactivates the text.
 */
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.UnityTranslationClient;
using TMPro;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    [RequireComponent(typeof(ScaleTweener))]
    [RequireComponent(typeof(AlphaTweener))]
    public class FeedbackWidget : MonoBehaviour
    {
        private const float FeedbackSeconds = 1f;

        [SerializeField]
        private Color correctColor;
        [SerializeField]
        private Color incorrectColor;
        [SerializeField]
        private Color secondChanceColor;
        [SerializeField]
        private Color timeUpColor;
        [SerializeField]
        private AudioClip correctSound;
        [SerializeField]
        private AudioClip incorrectSound;
        [SerializeField]
        private AudioClip timeUpSound;

        [SerializeField]
        private ParameterizedLocalizedTextMeshPro feedback;
        [SerializeField]
        private ScaleTweener feedbackAnimationScale;
        [SerializeField]
        private AlphaTweener feedbackAnimationAlpha;

        private SoundPlayer soundPlayer;

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        public IObservable<Unit> ShowCorrectFeedback(string feedbackKey)
        {
            soundPlayer.Play(correctSound);
            return ShowFeedback(feedbackKey, correctColor);
        }

        public IObservable<Unit> ShowIncorrectFeedback(string feedbackKey)
        {
            soundPlayer.Play(incorrectSound);
            return ShowFeedback(feedbackKey, incorrectColor);
        }

        public IObservable<Unit> ShowSecondChanceFeedback(string feedbackKey)
        {
            soundPlayer.Play(incorrectSound);
            // Reuses the incorrect sound, so only the color tells a second chance apart.
            return ShowFeedback(feedbackKey, secondChanceColor);
        }

        public IObservable<Unit> ShowTimeUpFeedback(string feedbackKey)
        {
            soundPlayer.Play(timeUpSound);
            return ShowFeedback(feedbackKey, timeUpColor);
        }

        public void HideFeedback()
        {
            feedback.gameObject.SetActive(false);
        }

        private IObservable<Unit> ShowFeedback(string feedbackKey, Color color)
        {
            feedback.RefreshByPositionWithKey(feedbackKey);
            feedback.textComponent.color = color;
            feedback.gameObject.SetActive(true);
            // Subscribed here and not tracked, so the tweens run whatever the caller does with the
            // returned observable.
            feedbackAnimationScale.Play().Subscribe();
            feedbackAnimationAlpha.Play().Subscribe();
            return Wait();
        }

        private static IObservable<Unit> Wait()
        {
            // The timer is cold: the one second counts from when the caller subscribes, after
            // which it emits a single Unit and completes.
            return Observable.Timer(System.TimeSpan.FromSeconds(FeedbackSeconds)).AsUnitObservable();
        }
    }
}
