/*
 * Feedback overlay contract with four messages: correct, incorrect, second chance and time up.
 * Each takes a feedback key string and returns an observable to wait on.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface QuestionFeedbackWidget
    {
        event Action OnShow;
        event Action OnHide;
        IObservable<Unit> ShowCorrectFeedback(string feedbackKey);
        IObservable<Unit> ShowIncorrectFeedback(string feedbackKey);
        IObservable<Unit> ShowSecondChanceFeedback(string feedbackKey);
        IObservable<Unit> ShowTimeUpFeedback(string feedbackKey);
    }
}
