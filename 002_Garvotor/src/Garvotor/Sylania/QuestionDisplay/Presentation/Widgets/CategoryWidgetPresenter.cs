/*
 * Behaves like the category header presenter but drives a CategoryWidget. A new question records
 * its category, ready-to-answer writes it to the widget, and showing the widget clears it.
 * Subscriptions are disposed on hide.
 */
using System;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class CategoryWidgetPresenter
    {
        private readonly CategoryWidget widget;
        private readonly IObservable<NewQuestion> newQuestionReceiver;
        private readonly IObservable<Unit> readyToAnswerReceiver;

        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Survives hide and show unchanged. Only a new question overwrites it.
        /// </summary>
        private Category currentCategory;

        public CategoryWidgetPresenter(CategoryWidget widget, IObservable<NewQuestion> newQuestionReceiver,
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

            // Uses whatever category was stored last, so it relies on the new question arriving
            // before ready-to-answer.
            readyToAnswerReceiver.Subscribe(_ => { widget.SetCategory(currentCategory); }).AddTo(subscriptions);
        }

        private void ResetWidgetState()
        {
            widget.ClearCategory();
        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }
    }
}
