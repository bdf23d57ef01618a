/*
 * Shows one container view for a list of feedback presenters. It builds a widget from each
 * presenter and shows them. After the view is shown it hides it, and then it tells every presenter
 * to update. Each Present call replaces the previous subscription chain.
 */
using Garvotor.Utilities.Rx;
using Functional;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Missions.Core;
using UniRx;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Feedback.Presentation {
    public class FeedbackContainerPresenter {
        
        private readonly FeedbackContainer view;

        private readonly Disposer subscriptions = new Disposer();

        public FeedbackContainerPresenter(FeedbackContainer view) {
            this.view = view;
        }

        public void Present(List<FeedbackPresenter> feedbackPresenters) {
            subscriptions.Dispose();
            List<FeedbackWidget> widgets = feedbackPresenters.Select(it => it.Present()).ToList();

            // Defer delays the call to view.Hide() until Show emits; without it, Hide would run
            // while the chain is still being built.
            view.Show(widgets)
                .SelectMany(Observable.Defer(() => view.Hide()))
                .Subscribe(_ => UpdateFeedbackWidgets(feedbackPresenters))
                .AddTo(subscriptions);
        }

        private static void UpdateFeedbackWidgets(List<FeedbackPresenter> feedbackPresenters) {

            feedbackPresenters.ForEach(it => { it.Update(); });
        }
    }
}
