/*
 * Decides whether the async-match button appears, and triggers match creation. The requester is
 * the logged-in user, read once at construction. OnBindInvolvedUsers stores the target and shows
 * the view only when the "async-match" feature toggle is on and the target differs from the
 * requester. Each button press runs CreateAsyncMatch with the stored requester and target, and the
 * resulting subscription is kept until OnDestroy clears it.
 */
using Almenix.Core.Components;
using Almenix.Core.Configurations;
using Almenix.Presentation.Presenters;
using Almenix.Core.Domain.Clans;
using MatchRequests.Core.Actions;
using UniRx;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Infrastructure;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Infrastructure.Factories;
using AsyncMatchs.Core.Domain;

namespace AyncMatchs.Presentation
{
    public class AsyncMatchWidgetPresenter 
    {
        private readonly AsyncMatchWidgetView view;
        private readonly Almenix.Core.Domain.FeatureToggles.FeatureToggle featureToggle;
        private readonly CreateAsyncMatch createAsyncMatch;
        private readonly IObserver<AnalyticsEvent> analyticsObserver;

        private string requestBy;
        private string target;
        private CompositeDisposable disposable;

        public AsyncMatchWidgetPresenter(AsyncMatchWidgetView view,
            Almenix.Core.Domain.FeatureToggles.FeatureToggle featureToggle, CreateAsyncMatch createAsyncMatch)
        {
            this.view = view;
            this.featureToggle = featureToggle;
            this.createAsyncMatch = createAsyncMatch;
            disposable =  new CompositeDisposable();

            // Read only once here, so a change of logged-in user after construction is not picked
            // up.
            requestBy = UserConfigurations.LoggedUserId;
        }

        public void OnButtonPress()
        {
            // Each press adds another subscription to the same CompositeDisposable. Pressing
            // before any bind passes the initial null target.
            disposable.Add(createAsyncMatch
                .Execute(requestBy, target)
                .Subscribe());
        }
        
        public void OnBindInvolvedUsers(string target)
        {
            this.target = target;
            
            // With requester "u1", binding "u1" always hides the view, and binding "u2" shows it
            // only when the toggle is on.
            var isEnableMatchRequestButton = featureToggle.IsEnabled("async-match") && !requestBy.Equals(target);
            if (isEnableMatchRequestButton)
                view.Show();
            else
                view.Hide();
        }

        public void OnDestroy()
        {
            disposable.Clear();
        }
    }
}
