/*
 * Shows a list of FeedbackWidget items and hides them, each step returning an observable to wait
 * on.
 */
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.Feedback.Presentation
{
    public interface FeedbackContainer
    {
        IObservable<Unit> Show(List<FeedbackWidget> feedbackWidget);
        IObservable<Unit> Hide();
    }
}
