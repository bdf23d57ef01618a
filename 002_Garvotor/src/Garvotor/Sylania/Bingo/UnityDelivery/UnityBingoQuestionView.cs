/*
 * Unity view for the bingo question screen, built from separate widget prefabs placed into their
 * containers when the object wakes. Showing the view activates its game object and applies a
 * bundle. BingoShowQuestionBundle carries a category and, when applied, raises OnShowQuestion with
 * it, which starts a round in whoever listens. Hiding deactivates the object and raises OnHide.
 */
using System;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Presentation;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class
        UnityBingoQuestionView : MonoBehaviour,
            BingoQuestionView,
            Showable<UnityBingoQuestionView>,
            Hideable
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

        public event Action<Category> OnShowQuestion;

        public event Action OnHide;


        /// <summary>
        /// Instantiates each of the seven widget prefabs under its container, then passes this view
        /// to BingoPresenterProvider, so the widgets exist before that call.
        /// </summary>
        void Awake()
        {
            Instantiate(questionWidgetPrefab, questionWidgetContainer);
            Instantiate(answersWidgetPrefab, answersWidgetContainer);
            Instantiate(feedbackWidgetPrefab, feedbackWidgetContainer);
            Instantiate(categoryHeaderWidgetPrefab, categoryHeaderWidgetContainer);
            Instantiate(categoryCharacterWidgetPrefab, categoryCharacterWidgetContainer);
            Instantiate(timerWidgetPrefab, timerWidgetContainer);
            Instantiate(powerUpsWidgetPrefab, powerUpsWidgetContainer);

            BingoPresenterProvider.For(this);
        }

        public void PrepareShowQuestion(Category category)
        {
            // Invoke throws NullReferenceException if no handler is attached, so a listener must
            // subscribe before a bundle is applied.
            OnShowQuestion.Invoke(category);
        }

        /// <summary>
        /// The object is activated before the bundle is applied, so handlers raised by the bundle
        /// run against an active view. The returned stream emits once, immediately.
        /// </summary>
        public IObservable<Unit> Show(ViewBundle<UnityBingoQuestionView> viewBundle)
        {
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            return Observable.ReturnUnit();
        }

        /// <summary>
        /// Deactivates first, then raises OnHide, which like OnShowQuestion needs a subscribed
        /// handler.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            OnHide.Invoke();
        }

        public Type GetViewType()
        {
            return typeof(UnityBingoQuestionView);
        }
    }

    public class BingoShowQuestionBundle : ViewBundle<UnityBingoQuestionView>
    {
        private readonly Category category;

        public BingoShowQuestionBundle(Category category)
        {
            this.category = category;
        }

        public void Apply(UnityBingoQuestionView view)
        {
            view.PrepareShowQuestion(category);
        }
    }
}
