/*
 * Decides whether to show an interstitial ad during a battle and sends requests to the gateway for
 * the match mode. Show passes three checks in order: a cooldown since the last ad recorded in
 * BattleAdsRepository, more than 30 seconds left in the battle, and the number of chances the
 * player has used appearing in a comma-separated list from app config. A new timestamp is saved
 * only when the gateway's Show stream emits, and errors from that stream are replaced by a single
 * Unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain.Ads;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Core.Domain.Services
{
    public class BattleAdsService
    {
        private readonly BattleInterstitialGateway battleInterstitialGateway;
        private readonly BattleInterstitialGateway friendlyBattleInterstitialGateway;
        private readonly BattleAppConfigGateway appConfigGateway;
        private readonly Metrics metrics;
        private readonly BattleAdsRepository battleAdsRepository;
        private readonly Clock clock;
        private const int battleSecondsLeftNotAllowedToShowAds = 30;

        protected BattleAdsService()
        {
        }

        public BattleAdsService(BattleInterstitialGateway battleInterstitialGateway,
            BattleInterstitialGateway friendlyBattleInterstitialGateway, BattleAppConfigGateway appConfigGateway,
            Metrics metrics, BattleAdsRepository battleAdsRepository, Clock clock)
        {
            this.battleInterstitialGateway = battleInterstitialGateway;
            this.friendlyBattleInterstitialGateway = friendlyBattleInterstitialGateway;
            this.appConfigGateway = appConfigGateway;
            this.metrics = metrics;
            this.battleAdsRepository = battleAdsRepository;
            this.clock = clock;
        }

        public virtual void Request(BattleMatchMode battleMatchMode)
        {
            GetInterstitialService(battleMatchMode).Request();
        }

        /// <summary>
        /// Chances used are totalChancesByPlayer minus remainingChances; e.g. total 5 and remaining
        /// 3 give 2, so an ad is shown only if 2 is in a configured list such as "2,4".
        /// </summary>
        public virtual IObservable<Unit> Show(BattleMatchMode battleMatchMode, int remainingChances,
            int totalChancesByPlayer, int battleSecondsLeft)
        {
            // The cooldown is checked first, so the chances config is not read while an ad was
            // shown recently.
            if (AdsWereRecentlyShown())
            {
                Debug.Log("ads was shown recently...");
                return Observable.ReturnUnit();
            }

            // Exactly 30 seconds left blocks the ad; 31 allows it.
            if (BattleSecondsLeftAreAllowedToShowAds(battleSecondsLeft))
            {
                var showAdsOnChances = appConfigGateway.GetShowAdsOnChances();
                var chancesForShowAds =
                    GetChancesForShowAdsFromConfig(showAdsOnChances);

                var playerUsedChances = totalChancesByPlayer - remainingChances;
                if (!chancesForShowAds.Contains(playerUsedChances)) return Observable.ReturnUnit();

                // SaveRecentlyAdsShown runs for each value the gateway emits; when the show fails,
                // Catch returns Unit and no timestamp is saved, so the cooldown does not start.
                return GetInterstitialService(battleMatchMode).Show()
                    .Do(_ => SaveRecentlyAdsShown())
                    .Catch((Exception exception) => Observable.ReturnUnit());
            }

            return Observable.ReturnUnit();
        }

        private void SaveRecentlyAdsShown()
        {
            // Stores the current UTC time, and passes the clock along so BattleAds can compute
            // SecondsElapsed later.
            battleAdsRepository.Put(new BattleAds(clock.NowInUTC(), clock));
        }

        private bool AdsWereRecentlyShown()
        {
            // The configured value must be an integer string; int.Parse throws otherwise, and
            // nothing here catches it.
            var secondsBetweenShowAds = int.Parse(appConfigGateway.GetSecondsBetweenShownAds());
            // With no stored record the result is false. E.g. an interval of 60 and 45 seconds
            // elapsed give true, which blocks the ad.
            return battleAdsRepository.Get().SelectOrElse(p => p.SecondsElapsed() < secondsBetweenShowAds, () => false);
        }

        private static bool BattleSecondsLeftAreAllowedToShowAds(int battleSecondsLeft)
        {
            return battleSecondsLeft > battleSecondsLeftNotAllowedToShowAds;
        }

        private BattleInterstitialGateway GetInterstitialService(BattleMatchMode battleMatchMode)
        {
            switch (battleMatchMode)
            {
                case BattleMatchMode.DUEL:
                    return battleInterstitialGateway;
                case BattleMatchMode.FRIENDLY_TEAM_DUEL:
                    return friendlyBattleInterstitialGateway;
            }

            // Any mode other than DUEL or FRIENDLY_TEAM_DUEL throws, in Request as well as
            // Show.
            throw new ArgumentOutOfRangeException(battleMatchMode.ToString());
        }

        private IEnumerable<int> GetChancesForShowAdsFromConfig(string config)
        {
            try
            {
                // Parses e.g. "1,3,5" into 1, 3 and 5; ToList forces the parsing inside the try,
                // so a bad entry is caught here.
                return config.Split(',').ToList().ToArray().Select(int.Parse).ToList();
            }
            catch (Exception _)
            {
                // A single bad entry, such as in "1,x", empties the whole list, so no chance count
                // matches and no ad is shown by chances.
                metrics.BattleAdsConfigParseError();
                return new List<int>();
            }
        }
    }
}
