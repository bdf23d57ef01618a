/*
 * Sends a my-clan view analytics event whenever the screen resumes. The presenter holds either an
 * existing Clan or a pending CreateClanRequest: each OnCreate overload sets one and clears the
 * other. It listens to clan update events and switches to the updated clan when it matches the
 * held one or when no clan is held yet, which also covers turning a request into a real clan.
 * OnResume sends nothing for the two ranking referrals. OnDestroy disposes the update
 * subscription.
 */
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.MyClan
{
    public class MyClanPresenter
    {
        private readonly Subject<AnalyticsEvent> clanTrackingSubject;
        private readonly IObservable<ClanEvent> clanEventObservable;

        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private Maybe<Clan> clan;
        /// <summary>
        /// After OnCreate, at most one of clan and request holds a value. Both are empty before
        /// OnCreate.
        /// </summary>
        private Maybe<CreateClanRequest> request;

        public MyClanPresenter(Subject<AnalyticsEvent> clanTrackingSubject, IObservable<ClanEvent> clanEventObservable)
        {
            this.clanTrackingSubject = clanTrackingSubject;
            this.clanEventObservable = clanEventObservable;
        }

        public void OnResume(string referral)
        {
            // Resumes coming from either ranking list send no view event.
            if(referral.Equals("ranking_general") || referral.Equals("ranking_local"))
                return;
                
            // Only one of these can have a value, so at most one event is sent.
            clan.Do(clan => TrackNavigationViewMyClan(clan, referral));
            request.Do(clan => TrackNavigationViewMyClan(clan, referral));
        }

        /// <summary>
        /// Each OnCreate call adds another update subscription to disposables.
        /// </summary>
        public void OnCreate(Clan clan)
        {
            ListenToChanges();
            this.clan = clan.ToMaybe();
            request = Maybe<CreateClanRequest>.Nothing;
        }

        public void OnCreate(CreateClanRequest request)
        {
            ListenToChanges();
            this.request = request.ToMaybe();
            clan = Maybe<Clan>.Nothing;
        }

        private void ListenToChanges()
        {
            // Keeps updates when no clan is held or when the update has the same Id. For example,
            // holding a request, an update for clan X sets clan to X and clears the request.
            // Holding clan A, an update for clan B is ignored.
            disposables.Add(clanEventObservable.Where(e => e.IsJustUpdatedClan())
                .Cast<ClanEvent, ClanJustUpdatedEvent>()
                .Select(e => e.Clan)
                .Where(updated =>
                    !HasClan() || IsCurrentClan(updated)
                )
                .Subscribe(updatedClan =>
                    {
                        clan = updatedClan.ToMaybe();
                        request = Maybe<CreateClanRequest>.Nothing;
                    }
                )
            );
        }

        private bool HasClan() => clan.HasValue;

        private bool IsCurrentClan(Clan updatedClan) =>
            clan.SelectOrElse(clan => clan.Id.Equals(updatedClan.Id), () => false);

        /// <summary>
        /// The role becomes an empty string and the ranking position -1 when the logged user is not
        /// found in the clan.
        /// </summary>
        private void TrackNavigationViewMyClan(Clan clan, string referral) =>
            clanTrackingSubject.OnNext(ViewMyClanAnalyticsEvent.Create(
                clan.GetMemberRole(UserConfigurations.LoggedUserId).Select(RoleExtensions.ToRoleString).OrElse(string.Empty),
                clan.GetRankingPositionFor(UserConfigurations.LoggedUserId).OrElse(-1),
                clan.Members.Count, referral, clan.Location.Id, clan.ClanType.ToString()));
        
        /// <summary>
        /// A pending request is reported as the leader in position 1 of a one-member clan.
        /// </summary>
        private void TrackNavigationViewMyClan(CreateClanRequest clan, string referral) =>
            clanTrackingSubject.OnNext(ViewMyClanAnalyticsEvent.Create(
                RoleExtensions.ToRoleString(Role.Leader), 1, 1, referral, clan.LocationId, clan.ClanType.ToString()));

        /// <summary>
        /// The guard makes repeated calls harmless.
        /// </summary>
        public void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
        }
    }
}
