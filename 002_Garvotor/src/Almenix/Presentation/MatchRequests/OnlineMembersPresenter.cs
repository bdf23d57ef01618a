/*
 * Keeps the widget's online and total member counts current while the presenter is active.
 * OnResume subscribes to the total-member and connection-status streams, and OnPause and OnDestroy
 * drop those subscriptions. Init shows the counter with a placeholder of one and then resumes. The
 * latest status and total are cached so either kind of update can recompute the displayed online
 * count, which is capped at the total once a total is known.
 */
using System;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Almenix.Presentation.MatchRequests
{
    public class OnlineMembersPresenter : IOnlineMembersPresenter
    {
        /// <summary>
        /// Shown by Init until a connection status arrives.
        /// </summary>
        private const int PotentialInitialOnlineMembersCount = 1;
        private readonly RealTimeMatchRequestWidgetView widgetView;
        private readonly IObservable<int> totalMembersUpdates;
        private readonly IObservable<MembersConnectionStatus> membersConnectionStatusObservable;
        private CompositeDisposable disposables;
        /// <summary>
        /// Both caches are empty until their first value and survive pause, so a later Init can
        /// redraw from them at once.
        /// </summary>
        private Maybe<MembersConnectionStatus> currentOnlineMembers;
        private Maybe<int> totalMembers;

        public OnlineMembersPresenter(RealTimeMatchRequestWidgetView widgetView,
            IObservable<int> totalMembersUpdates, IObservable<MembersConnectionStatus> membersConnectionStatusObservable)
        {
            this.widgetView = widgetView;
            this.totalMembersUpdates = totalMembersUpdates;
            this.membersConnectionStatusObservable = membersConnectionStatusObservable;
        }

        public void Init()
        {
            widgetView.ShowOnlineMembers();
            widgetView.UpdateOnlineMembers(PotentialInitialOnlineMembersCount);
            // On a repeated Init the cached status immediately replaces the placeholder of one.
            currentOnlineMembers.Do(FixAndUpdateOnlineMembers);
            OnResume();
        }

        public int GetOnlineCount()
        {
            // Returns 0 before any status arrives. This is the raw status count, not the value
            // capped at the total that the widget shows.
            return currentOnlineMembers.Select(users => users.GetOnlineCount()).OrElseDefault();
        }

        public void ShowOnlineMembers()
        {
            widgetView.ShowOnlineMembers();
        }

        public void OnResume()
        {
            // Existing subscriptions are dropped first so repeated resumes do not stack duplicate
            // handlers.
            DisposeSubscriptions();
            disposables = new CompositeDisposable
            {
                totalMembersUpdates.Subscribe(OnTotalMembersUpdate),
                membersConnectionStatusObservable.Subscribe(UpdateOnlineMembers),
            };
            
        }

        void OnTotalMembersUpdate(int totalMembersUpdated)
        {
            totalMembers = totalMembersUpdated.ToMaybe();
            totalMembers.Do(widgetView.UpdateTotalMembers);
            // A new total may lower the cap, so the online count is recomputed from the cached
            // status.
            currentOnlineMembers.Do(FixAndUpdateOnlineMembers);
        }

        public void OnPause()
        {
            DisposeSubscriptions();
        }

        public void OnDestroy()
        {
            DisposeSubscriptions();
        }

        private void UpdateOnlineMembers(MembersConnectionStatus onlineMembers)
        {
            currentOnlineMembers = onlineMembers.ToMaybe();
            FixAndUpdateOnlineMembers(onlineMembers);
        }

        private void FixAndUpdateOnlineMembers(MembersConnectionStatus onlineMembers)
        {
            // Example: 7 online with a total of 5 shows 5. With no total yet, it shows 7.
            widgetView.UpdateOnlineMembers(totalMembers.SelectOrElse(total => Math.Min(onlineMembers.GetOnlineCount(), total),
                onlineMembers.GetOnlineCount));
        }

        void DisposeSubscriptions()
        {
            // disposables stays null until the first OnResume, so pausing before that is skipped.
            if (disposables != null && !disposables.IsDisposed)
            {
                disposables.Dispose();
            }
        }
    }
}
