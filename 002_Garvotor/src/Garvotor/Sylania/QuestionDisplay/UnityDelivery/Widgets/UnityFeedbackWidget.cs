/*
 * Shows one of four feedback messages (correct, incorrect, second chance, time up) by playing a
 * sound, filling the localized text from a key, tinting it and starting a scale tween and an alpha
 * tween. Each public Show method returns a one-second timer that the caller can wait on, and the
 * tweens run separately from that timer. The tween subscriptions sit in one shared disposer, which
 * every new show disposes first. HideFeedback only deactivates the text object and leaves scale
 * and tweens as they are.
 */
using System;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.UnityTranslationClient;
using UnityEngine;
using UniRx;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    [RequireComponent(typeof(global::TMPro.TextMeshProUGUI))]
    [RequireComponent(typeof(ScaleTweener))]
    [RequireComponent(typeof(AlphaTweener))]
    public class UnityFeedbackWidget : MonoBehaviour, QuestionFeedbackWidget
    {
        /// <summary>
        /// Length of the wait returned to callers, in seconds; the tweens are not tied to it.
        /// </summary>
        private const float FeedbackSeconds = 1f;

        [SerializeField] private Color correctColor;
        [SerializeField] private Color incorrectColor;
        [SerializeField] private Color secondChanceColor;
        [SerializeField] private Color timeUpColor;

        [SerializeField] private AudioClip correctSound;
        [SerializeField] private AudioClip incorrectSound;
        [SerializeField] private AudioClip timeUpSound;

        [SerializeField] private ParameterizedLocalizedTextMeshPro feedback;
        [SerializeField] private ScaleTweener feedbackAnimationScale;
        [SerializeField] private AlphaTweener feedbackAnimationAlpha;

        private SoundPlayer soundPlayer;

        /// <summary>
        /// Holds the tween subscriptions of the current show; ShowFeedback calls Dispose on it at
        /// the start of every call.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        public event Action OnShow;
        public event Action OnHide;

        private void Awake()
        {
            PresenterProvider.For(this);
            soundPlayer = ConfigurationProvider.GetSoundPlayer();
            // Collapses the widget to zero scale when it wakes; no method in this class sets the
            // scale back.
            transform.localScale = Vector3.zero;
        }

        private void OnEnable()
        {
            OnShow();
        }

        private void OnDisable()
        {
            OnHide();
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
            // Second chance reuses the incorrect sound and differs from incorrect feedback only by
            // its colour.
            soundPlayer.Play(incorrectSound);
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
            // Disposes the disposer that the previous call's tweens were added to, before this
            // call's tweens are added to it.
            subscriptions.Dispose();

            // Text and colour are set before the object is activated, so the first visible frame
            // already shows the new message.
            feedback.RefreshByPositionWithKey(feedbackKey);
            feedback.textComponent.color = color;
            feedback.gameObject.SetActive(true);

            feedbackAnimationScale.Play().Subscribe().AddTo(subscriptions);
            feedbackAnimationAlpha.Play().Subscribe().AddTo(subscriptions);

            return Wait();
        }

        private static IObservable<Unit> Wait()
        {
            // Observable.Timer is cold: the second starts when the caller subscribes, not when
            // ShowFeedback returns, and the result emits one Unit and then completes.
            return Observable.Timer(TimeSpan.FromSeconds(FeedbackSeconds)).AsUnitObservable();
        }
    }
}
