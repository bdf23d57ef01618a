/*
 * Hosts the streaks-mode question screen as a Unity view. Awake builds one instance of each widget
 * prefab under its container and then hands the view to StreaksModePresenterProvider. Show
 * activates the object and applies a ViewBundle. A StreaksStartChallengeBundle applies by calling
 * PrepareToStartChallenge, which passes its Challenge to OnStartChallenge subscribers. Hide
 * deactivates the object and raises OnHide.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Presentation;
using Garvotor.Sylania.StreaksMode.UnityDelivery.Widgets;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using MaybeConvertions = Functional.Maybe.MaybeConvertions;

namespace Garvotor.Sylania.StreaksMode.UnityDelivery
{
    public class UnityStreaksQuestionView : MonoBehaviour, StreaksQuestionView, Showable<UnityStreaksQuestionView>, Hideable
    {
        // streaks mode widgets
        [SerializeField] private UnityQuestionWidget questionWidgetPrefab;
        /// <summary>
        /// Each prefab field pairs with the Transform after it, and Awake parents the new instance
        /// under that container.
        /// </summary>
        [SerializeField] private Transform questionWidgetContainer;
        [SerializeField] private UnityAnswersWidget answersWidgetPrefab;
        [SerializeField] private Transform answersWidgetContainer;
        [SerializeField] private UnityFeedbackWidget feedbackWidgetPrefab;
        [SerializeField] private Transform feedbackWidgetContainer;
        [SerializeField] private UnityProgressHeaderWidget progressHeaderWidgetPrefab;
        [SerializeField] private Transform progressHeaderWidgetContainer;
        [SerializeField] private UnityConstantCharacterWidget andyCharacterWidgetPrefab;
        [SerializeField] private Transform andyCharacterWidgetContainer;
        [SerializeField] private UnityTimerWidget timerWidgetPrefab;
        [SerializeField] private Transform timerWidgetContainer;
        [SerializeField] private UnityPowerUpsWidget powerUpsWidgetPrefab;
        [SerializeField] private Transform powerUpsWidgetContainer;

        public event Action<Challenge> OnStartChallenge;

        private void Awake()
        {
            // This is just to preload the widgets, without this, widgets in the prefab are null
            Instantiate(questionWidgetPrefab, questionWidgetContainer);
            Instantiate(answersWidgetPrefab, answersWidgetContainer);
            Instantiate(feedbackWidgetPrefab, feedbackWidgetContainer);
            Instantiate(progressHeaderWidgetPrefab, progressHeaderWidgetContainer);
            Instantiate(andyCharacterWidgetPrefab, andyCharacterWidgetContainer);
            Instantiate(timerWidgetPrefab, timerWidgetContainer);
            Instantiate(powerUpsWidgetPrefab, powerUpsWidgetContainer);

            // Runs after every widget is instantiated. Unity calls an active instance's Awake
            // inside Instantiate, so the widgets have already run their own Awake by this point.
            StreaksModePresenterProvider.For(this);
        }

        public void PrepareToStartChallenge(Challenge challenge)
        {
            // Invokes the event without a null check, so it throws NullReferenceException when
            // nothing has subscribed.
            OnStartChallenge(challenge);
        }

        public IObservable<Unit> Show(ViewBundle<UnityStreaksQuestionView> viewBundle)
        {
            // Activation comes before Apply, so children's OnEnable handlers run before the
            // challenge is passed on.
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            // Completes at once with a single Unit, with no show animation to wait for.
            return Observable.ReturnUnit();
        }
        
        public void Hide()
        {
            gameObject.SetActive(false);
            // Like OnStartChallenge, OnHide is raised without a null check.
            OnHide();
        }
        public event Action OnHide;
        public Type GetViewType()
        {
            return typeof(UnityStreaksQuestionView);
        }
    }

    /// <summary>
    /// Carries one Challenge from the caller of Show to the view, and Apply only forwards it.
    /// </summary>
    public class StreaksStartChallengeBundle : ViewBundle<UnityStreaksQuestionView>
    {
        private readonly Challenge challenge;

        public StreaksStartChallengeBundle(Challenge challenge)
        {
            this.challenge = challenge;
        }

        public void Apply(UnityStreaksQuestionView view)
        {
            view.PrepareToStartChallenge(challenge);
        }
    }
}
