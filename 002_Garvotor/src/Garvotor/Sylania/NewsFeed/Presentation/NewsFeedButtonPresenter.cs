/*
 * Drives the news feed entry button. Present resets the badge and highlight and calls
 * RefreshNewsFeed. It then subscribes to the new-item count for whichever mode the feature checker
 * selects, and each positive count shows the badge. A click logs the open event with the current
 * mode, hides the badge and enters the feed through the navigator.
 */
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.NewsFeed.UnityDelivery;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Presentation
{
    public class NewsFeedButtonPresenter
    {
        private readonly RequestNewNewsFeedCount requestNewNewsFeedCount;
        private readonly RequestNewTriviatopiaEpisodesCount requestNewTriviatopiaEpisodesCount;
        private readonly RefreshNewsFeed refreshNewsFeed;
        private readonly NewsFeedButtonWidget widget;
        private readonly NewsFeedNavigator navigator;
        private readonly NewsFeedFeatureChecker featureChecker;
        private readonly NewsFeedEventsLogger eventsLogger;
        private readonly Disposer disposer = new Disposer();

        internal NewsFeedButtonPresenter(
            NewsFeedButtonWidget widget, 
            RequestNewNewsFeedCount requestNewNewsFeedCount,
            RequestNewTriviatopiaEpisodesCount requestNewTriviatopiaEpisodesCount,
            RefreshNewsFeed refreshNewsFeed, 
            NewsFeedNavigator navigator,
            NewsFeedFeatureChecker featureChecker,
            NewsFeedEventsLogger eventsLogger)
        {
            this.widget = widget;
            this.requestNewNewsFeedCount = requestNewNewsFeedCount;
            this.requestNewTriviatopiaEpisodesCount = requestNewTriviatopiaEpisodesCount;
            this.refreshNewsFeed = refreshNewsFeed;
            this.navigator = navigator;
            this.featureChecker = featureChecker;
            this.eventsLogger = eventsLogger;

            // This click subscription is not added to disposer, so the Dispose call in Present
            // does not cancel it.
            widget.OnClick().Subscribe(_ => OnButtonClick());
        }

        internal void OnButtonClick()
        {
            // The mode is "triviatopia" when the feature is enabled, otherwise "news", which is
            // the same check ToggleTriviatopia uses.
            eventsLogger.LogOpenNewsFeedEvent(featureChecker.IsTriviatopiaEnabled() ? "triviatopia" : "news");
            widget.HideBadge();
            navigator.OnEnter();
        }

        internal void Present()
        {
            // Releases the count subscriptions added by the previous Present before a new one is
            // added.
            disposer.Dispose();
            // SetButtonStatus never hides the badge, so this reset is what clears a stale badge
            // when the new count is 0 or negative.
            widget.HideBadge();
            widget.ToggleHighlight(false);
            refreshNewsFeed.Execute();
            
            ToggleTriviatopia();
        }

        private void ToggleTriviatopia()
        {
            if (featureChecker.IsTriviatopiaEnabled())
            {
                SetAsTriviatopia();
            } 
            else
            {
                SetAsNews();
            }
        }

        private void SetAsNews()
        {
            widget.SetAsNews();
            var subscription = requestNewNewsFeedCount
                .Execute()
                .Subscribe(this.SetButtonStatus);

            disposer.Add(subscription);
        }

        private void SetAsTriviatopia()
        {
            widget.SetAsTriviatopia();
            var subscription = requestNewTriviatopiaEpisodesCount
                .Execute()
                .Subscribe(this.SetButtonStatus);

            disposer.Add(subscription);
        }

        /// <summary>
        /// Ignores zero and negative counts, which the count actions produce when nothing is new or
        /// the list shrank; a count of 3 shows a badge of 3 and turns the highlight on.
        /// </summary>
        private void SetButtonStatus(int newCards)
        {
            if (newCards <= 0)
            {
                return;
            }

            widget.ShowBadge(newCards);
            widget.ToggleHighlight(true);
        }
    }
}
