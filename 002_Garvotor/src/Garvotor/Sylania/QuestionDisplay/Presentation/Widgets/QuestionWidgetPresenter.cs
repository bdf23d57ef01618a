/*
 * Shows the current question's statement or image on the question widget and opens a report popup
 * for it. While the widget is shown, each new question is displayed, and a rate request tells the
 * widget to show its report option. The first question after showing appears at the next end of
 * frame; later ones wait for the widget's flip animation. Which path is taken depends on whether a
 * question is already remembered. Report is hooked for the presenter's whole life and builds a
 * report from the remembered question and the game language.
 */
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public class QuestionWidgetPresenter
    {
        private readonly QuestionWidget widget;
        private readonly GameLanguageGateway gameLanguageGateway;
        private readonly IObservable<NewQuestion> newQuestionReceiver;
        private readonly IObservable<Unit> requestRateReceiver;
        private readonly Navigator navigator;
        private readonly IScheduler rxScheduler;
        private readonly Disposer subscriptions = Disposer.Create();

        /// <summary>
        /// Nothing right after show, so the first question skips the flip; each ShowQuestion call
        /// replaces it.
        /// </summary>
        private Maybe<Questions.Core.Domain.Question> currentQuestion;

        public QuestionWidgetPresenter(QuestionWidget widget, GameLanguageGateway gameLanguageGateway,
            IObservable<NewQuestion> newQuestionReceiver, IObservable<Unit> requestRateReceiver,
            Navigator navigator, IScheduler rxScheduler)
        {
            this.widget = widget;
            this.gameLanguageGateway = gameLanguageGateway;
            this.newQuestionReceiver = newQuestionReceiver;
            this.requestRateReceiver = requestRateReceiver;
            this.navigator = navigator;
            this.rxScheduler = rxScheduler;

            widget.OnShow += ListenEvents;
            widget.OnHide += StopListeningEvents;
            widget.OnShow += Present;
            widget.OnReport += Report;
        }

        private void ListenEvents()
        {
            newQuestionReceiver.Subscribe(newQuestion => ShowQuestion(newQuestion.Question)).AddTo(subscriptions);
            requestRateReceiver.Subscribe(_ => widget.ShowQuestionReport()).AddTo(subscriptions);
        }

        private void Present()
        {
            // Clearing this makes the next question the first one after show, so it appears
            // without a flip.
            currentQuestion = Maybe<Questions.Core.Domain.Question>.Nothing;
            ResetWidgetState();
        }

        private void ResetWidgetState()
        {
            widget.SetQuestion(string.Empty);
        }

        private void ShowQuestion(Questions.Core.Domain.Question question)
        {
           // With a previous question, the flip observable gates the display; without one, the
           // display waits for frame end. The subscription joins subscriptions, so hiding before
           // it fires drops the pending display.
           currentQuestion.SelectOrElse(
                _ => widget.PlayFlip(), 
                WaitForEndOfFrame)
            .Do(_ => DisplayQuestion(question))
            .Subscribe().AddTo(subscriptions);
            
            // This is set synchronously, before the display above may have run, so a second
            // question that arrives during the wait also flips.
            currentQuestion = question.ToMaybe();
        }
        
        private void DisplayQuestion(Questions.Core.Domain.Question question)
        {
            // Image questions pass the image bytes along with the statement; other questions pass
            // only the text.
            if (question.IsImageType())
            {
                widget.SetImageQuestion(question.ImageBytes, question.Statement);
            }
            else
            {
                widget.SetQuestion(question.Statement);
            }
        }

        private void Report()
        {
            // Reports the question last passed to ShowQuestion, with its category, the game
            // language and the metrics name of its type.
            var question = currentQuestion.Value;

            var category = question.Category.ToString();
            var language = gameLanguageGateway.GetGameLanguage();
            var metricsName = question.QuestionType.GetMetricsName();

            var questionReportBundle = new QuestionReports.UnityDelivery.QuestionReportViewBundle(
                new QuestionReports.Core.Domain.Question(question.Id, category, language, metricsName),
                () => { });

            // Subscribe starts the navigation, and its result is ignored.
            navigator.NavigatePopUp<QuestionReports.UnityDelivery.QuestionReportPopup>(questionReportBundle).Subscribe();

        }

        private void StopListeningEvents()
        {
            subscriptions.Dispose();
        }

        /// <summary>
        /// With Scheduler.Immediate, the unit is returned synchronously and the display happens
        /// within the same call; otherwise it waits for the first end of frame.
        /// </summary>
        private IObservable<Unit> WaitForEndOfFrame()
        {
            return rxScheduler == Scheduler.Immediate
                ? Observable.ReturnUnit()
                : Observable.EveryEndOfFrame().First().AsUnitObservable();
        }
    }
}
