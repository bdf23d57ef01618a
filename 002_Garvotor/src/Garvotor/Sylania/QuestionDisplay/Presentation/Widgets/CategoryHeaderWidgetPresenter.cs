/*
 * Shows the current question's category in a header, timed to the answers being ready. A new
 * question only records the category, and the ready-to-answer event displays it. Subscriptions
 * live from widget show to hide, and each show clears the header.
 */
using System;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class CategoryHeaderWidgetPresenter
    {
        private readonly CategoryHeaderWidget widget;
        private readonly IObservable<NewQuestion> newQuestionReceiver;
        private readonly IObservable<Unit> readyToAnswerReceiver;

        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Not reset on show, so a category from an earlier showing persists until the next new
        /// question replaces it.
        /// </summary>
        private Category currentCategory;

        public CategoryHeaderWidgetPresenter(CategoryHeaderWidget widget, IObservable<NewQuestion> newQuestionReceiver,
            IObservable<Unit> readyToAnswerReceiver)
        {
            this.widget = widget;
            this.newQuestionReceiver = newQuestionReceiver;
            this.readyToAnswerReceiver = readyToAnswerReceiver;

            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
            widget.OnShow += ResetWidgetState;
        }

        private void ListenEvents()
        {
            newQuestionReceiver.Subscribe(newQuestion =>
            {
                currentCategory = newQuestion.Question.Category;
            }).AddTo(subscriptions);

            // Waiting for ready-to-answer keeps the header in step with the answers, which appear
            // only after their flip or end-of-frame wait.
            readyToAnswerReceiver.Subscribe(_ => { SetCategory(currentCategory); }).AddTo(subscriptions);
        }

        private void ResetWidgetState()
        {
            widget.ClearCategory();
        }

        private void SetCategory(Category category)
        {
            widget.SetCategory(category);
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }
    }
}
