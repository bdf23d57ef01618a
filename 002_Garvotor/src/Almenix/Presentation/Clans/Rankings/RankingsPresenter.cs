/*
 * Shows the clans ranking in the rankings view and reports each visit to analytics. Resuming the
 * screen and pressing the clans button do the same work: show the container and send a
 * "clans"/"general" navigation event. That event needs the player's country code from getLocation
 * and a "yes"/"no" answer from hasLocalClan. The resulting subscriptions live in one
 * CompositeDisposable until OnDestroy.
 */
using System;
using System.Linq;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Infrastructure.Factories;
using UniRx;
using ClanActions = Almenix.Core.Actions.Clans;

namespace Almenix.Presentation.Clans.Rankings
{
    public class RankingsPresenter
    {
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly RankingsView rankingsView;
        private readonly GetLocation getLocation;
        private readonly ClanActions.HasLocalClan hasLocalClan;
        private readonly Subject<AnalyticsEvent> clanTrackingSubject;

        public RankingsPresenter(RankingsView rankingsView, GetLocation getLocation, ClanActions.HasLocalClan hasLocalClan, Subject<AnalyticsEvent> clanTrackingSubject)
        {
            this.rankingsView = rankingsView;
            this.getLocation = getLocation;
            this.hasLocalClan = hasLocalClan;
            this.clanTrackingSubject = clanTrackingSubject;
        }

        public void OnResume()
        {
            ShowClansRanking();
            TrackNavClanRankingEvent("clans", "general");
        }

        public void OnClansRankingButtonPressed()
        {
            ShowClansRanking();
            TrackNavClanRankingEvent("clans", "general");
        }

        private void ShowClansRanking()
        {
            rankingsView.ShowClansRanking();
        }

        /// <summary>
        /// Each call adds two subscriptions to disposables, one for the location and one for the
        /// clan check made for each country code. They stay until OnDestroy.
        /// </summary>
        private void TrackNavClanRankingEvent(string rankingType, string rankingTab)
        {
            disposables.Add(getLocation.Execute().Select(info => info.CountryCode).Subscribe(countryCode =>
            {
                EmitViewRankingAnalyticsEvent(rankingType, rankingTab, countryCode);
            }));
        }

        private void EmitViewRankingAnalyticsEvent(string rankingType, string rankingTab, string countryCode)
        {
            disposables.Add(
                hasLocalClan.Execute().Select(ToNavClanRankingHasClanAnalyticsParam).Subscribe(hasClan => {
                    // One event is emitted for each hasLocalClan value, so a source that emits
                    // several times gives several events.
                    clanTrackingSubject.OnNext(ViewRankingAnalyticsEvent.Create(rankingType, rankingTab, countryCode, hasClan));
                }));
        }

        private static string ToNavClanRankingHasClanAnalyticsParam(bool hasLocalClan)
        {
            return hasLocalClan ? "yes" : "no";
        }

        public void OnDestroy()
        {
            // The IsDisposed guard lets OnDestroy be called more than once.
            if (!disposables.IsDisposed) { disposables.Dispose(); }
        }

        public void OnCreate()
        {
        }
    }

    public static class RankingsViewProvider
    {
        public static RankingsPresenter ProvideRankingsPresenter(RankingsView view)
        {
            // Wires the presenter with location, clan check and analytics subject from
            // ClanProvider.
            return new RankingsPresenter(view, ClanProvider.ProvideGetLocation(), ClanProvider.ProvideHasLocalClan(), ClanProvider.ProvideClanAnalyticsEventSubject());
        }
    }
}
