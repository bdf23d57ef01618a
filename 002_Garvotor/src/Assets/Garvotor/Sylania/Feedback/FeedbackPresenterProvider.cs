/*
 * Static factory that wraps a given FeedbackContainer view in a new FeedbackContainerPresenter, so
 * each call yields a separate presenter.
 */
using Garvotor.Sylania.Feedback.Presentation;

namespace Assets.Garvotor.Sylania.Feedback {
    public class FeedbackPresenterProvider {

        public static FeedbackContainerPresenter ProvideFeedbackContainerPresenter(FeedbackContainer view) {
            return new FeedbackContainerPresenter(view);
        }
    }
}
