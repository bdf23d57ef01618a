/*
 * Hosts the classic-mode question screen. The question, answers, feedback, category header,
 * category character, timer and power-up widgets are instantiated from prefabs into their
 * containers at Awake. Show activates the object and applies a bundle, which calls back into
 * PrepareShowQuestion or PrepareToResumeRate. Those raise OnShow or OnRateResumed for the
 * presenter registered in Awake. Banner visibility lives in a reactive property that the banner
 * system reads through ShouldShowBanner, and Hide resets it before raising OnHide.
 */
using System;
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Ads.UnityDelivery;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Infrastructure.Provider;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Presentation;
using Garvotor.Sylania.Shop.UnityDelivery;
using Garvotor.Sylania.Tutorial.UnityDelivery.Views;
using UniRx;
using UnityEngine;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery
{
    public class UnityClassicQuestionView : MonoBehaviour, ClassicQuestionView, Showable<UnityClassicQuestionView>, Hideable, BannerShower
	{
		[SerializeField] private UnityQuestionWidget questionWidgetPrefab;
        [SerializeField] private Transform questionWidgetContainer;
		[SerializeField] private UnityAnswersWidget answersWidgetPrefab;
        [SerializeField] private Transform answersWidgetContainer;
		[SerializeField] private UnityFeedbackWidget feedbackWidgetPrefab;
        [SerializeField] private Transform feedbackWidgetContainer;
        [SerializeField] private UnityCategoryHeaderWidget categoryHeaderWidgetPrefab;
        [SerializeField] private Transform categoryHeaderWidgetContainer;
        [SerializeField] private UnityCategoryCharacterWidget categoryCharacterWidgetPrefab;
        [SerializeField] private Transform categoryCharacterWidgetContainer;
        [SerializeField] private UnityTimerWidget timerWidgetPrefab;
        [SerializeField] private Transform timerWidgetContainer;
        [SerializeField] private UnityPowerUpsWidget powerUpsWidgetPrefab;
        [SerializeField] private Transform powerUpsWidgetContainer;

        /// <summary>
        /// The value starts at false, so no banner is requested until ToggleBanner sets it to true.
        /// </summary>
        private readonly ReactiveProperty<bool> showBanner = new ReactiveProperty<bool>();

        /// <summary>
        /// Each event starts with an empty delegate, so raising it without a null check works even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<QuestionGroup, long, string, string> OnShow = delegate { };
        public event Action<Question, long, string, bool> OnRateResumed = delegate { };
        public event Action OnHide = delegate { };

        private void Awake()
        {
            // Only the answers widget instance is kept, because the tutorial view needs it.
            Instantiate(questionWidgetPrefab, questionWidgetContainer);
            var answersWidget = Instantiate(answersWidgetPrefab, answersWidgetContainer);
            Instantiate(feedbackWidgetPrefab, feedbackWidgetContainer);
            Instantiate(categoryHeaderWidgetPrefab, categoryHeaderWidgetContainer);
            Instantiate(categoryCharacterWidgetPrefab, categoryCharacterWidgetContainer);
            Instantiate(timerWidgetPrefab, timerWidgetContainer);
            Instantiate(powerUpsWidgetPrefab, powerUpsWidgetContainer);

            ClassicModePresenterProvider.For(this);
            // Runs only when the configuration provides a tutorial view, which then gets the
            // answers widget.
            ClassicModeConfigurationProvider.ProvideTutorialView().Do(view => view.SetView(answersWidget));
        }

        public IObservable<Unit> Show(ViewBundle<UnityClassicQuestionView> viewBundle)
        {
            // The object is activated before Apply, so the event handlers raised by the bundle run
            // on an active view.
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        public void PrepareShowQuestion(ClassicQuestionBundle bundle)
        {
            OnShow(bundle.questionGroup, bundle.gameId, bundle.stepType, bundle.language);
        }

        public void PrepareToResumeRate(ClassicRateQuestionBundle bundle)
        {
            OnRateResumed(bundle.question, bundle.gameId, bundle.stepType, bundle.isCorrect);
        }
        
        public void ToggleBanner(bool shouldShow)
        {
            showBanner.Value = shouldShow;
        }

        public void OpenShopPopup()
        {
            ClassicModeConfigurationProvider.ProvideNavigator()
                .NavigatePopUp<UnityShopPopupView>(new ShopPopupBundle(ShopLocation.InApp, false, true))
                .Subscribe();
        }

        /// <summary>
        /// The banner flag is cleared before OnHide, so the banner is withdrawn even if a handler
        /// of OnHide fails.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            showBanner.Value = false;
            OnHide();
        }
        
        public Type GetViewType()
        {
            return typeof(UnityClassicQuestionView);
        }

        /// <summary>
        /// Returns the reactive property itself, so subscribers see every later ToggleBanner and
        /// Hide change.
        /// </summary>
        public IObservable<bool> ShouldShowBanner()
        {
            return showBanner;
        }

        /// <summary>
        /// The banner for this screen always uses the rate-screen placement.
        /// </summary>
        public BannerPlacementId GetPlacement()
        {
            return BannerPlacementId.RateScreen;
        }
	}
}
