/*
 * Builds a FeedbackWidget and exposes an update step as an observable.
 */
using UniRx;

namespace Garvotor.Sylania.Feedback.Presentation
{
    public interface FeedbackPresenter
    {
        FeedbackWidget Present();
        IObservable<Unit> Update();
    }
}
