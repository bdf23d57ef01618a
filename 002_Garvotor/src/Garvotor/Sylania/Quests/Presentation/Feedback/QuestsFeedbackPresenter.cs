/*
 * A quests feedback presenter that only shows the injected widget. Present shows the widget and
 * returns it, and Update does no work: it emits a single Unit and completes at once, so callers
 * can chain on it.
 */
using Garvotor.Sylania.Feedback.Presentation;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation.Feedback
{
    public class QuestsFeedbackPresenter : FeedbackPresenter
    {
        private readonly global::Garvotor.Sylania.Feedback.Presentation.FeedbackWidget view;

        public QuestsFeedbackPresenter(global::Garvotor.Sylania.Feedback.Presentation.FeedbackWidget view)
        {
            this.view = view;
        }

        public global::Garvotor.Sylania.Feedback.Presentation.FeedbackWidget Present()
        {
            view.Show();
            return view;
        }

        public IObservable<Unit> Update()
        {
            return Observable.ReturnUnit();
        }
    }
}
