/*
 * Tests the end of battle modal presenter and the FinishBattle action. The presenter is built over
 * a Modal that turns the view calls it records into strings in Shown, in order. Opening the modal
 * raises ViewOpened with a finished battle from Battle(). FinishBattle runs against BattleServer
 * and an in-memory repository that holds one finished duel, and the test checks both the reward
 * claim and the removal.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Xunit;

namespace Tests.Battle
{
    /// <summary>
    /// The end of battle modal shows the crowns of a won duel and the rating change; a friendly
    /// team duel changes no rating and offers no rematch. Before it opens, the finished duel's
    /// reward is claimed from the server and the local duel forgotten.
    /// </summary>
    public class EndOfBattleTests
    {
        /// <summary>
        /// The Player gateway reports this id, and it is also the id of the only player on team "a"
        /// in Battle(), so the reported player is on that team.
        /// </summary>
        private const long PlayerId = 10;

        [Fact]
        public void WonDuelShowsItsCrownsAndTheRatingChange()
        {
            var modal = new Modal();
            new EndOfBattleModalPresenter(modal, new Features(true), new Player());

            modal.Open(Battle(BattleMatchMode.DUEL, TeamStatus.WIN, eloDelta: 18));

            // Expected order: Load first, then the rating change of 18, then the 25 crowns of the
            // single Crowns reward in Battle().
            Assert.Equal(new List<string> { "Load", "ShowEloRating 18", "ShowCrowns 25" }, modal.Shown);
        }

        [Fact]
        public void LostFriendlyTeamDuelShowsNoRatingNoCrownsAndNoRematch()
        {
            var modal = new Modal();
            new EndOfBattleModalPresenter(modal, new Features(true), new Player());

            modal.Open(Battle(BattleMatchMode.FRIENDLY_TEAM_DUEL, TeamStatus.LOSE, eloDelta: -12));

            // HideCrowns and HideEloRating record nothing in Modal, so this list can show only
            // that the rating and crowns were not shown and that play again was hidden.
            Assert.Equal(new List<string> { "Load", "HidePlayAgain" }, modal.Shown);
        }

        [Fact]
        public void FinishedDuelClaimsItsRewardFromTheServerAndIsForgotten()
        {
            var server = new BattleServer();
            var battles = new InMemoryBattleRepository();
            battles.Put(Battle(BattleMatchMode.DUEL, TeamStatus.WIN, eloDelta: 18));

            // Afterwards server.Finished must list DUEL once, and the repository must no longer
            // hold a duel under DUEL.
            new FinishBattle(server, battles, new Subject<Exception>()).Execute(BattleMatchMode.DUEL).Subscribe();

            Assert.Equal(new List<BattleMatchMode> { BattleMatchMode.DUEL }, server.Finished);
            Assert.True(battles.Get(BattleMatchMode.DUEL).IsNothing());
        }

        /// <summary>
        /// Builds a FINISHED battle that ended a minute ago. Player 10 on team "a" has a Sports
        /// score of 3, and player 20 on team "b" has a History score of 1. There is one reward of
        /// 25 crowns. The stored rating is 1500 + eloDelta, and eloDelta itself is the last
        /// argument, so 18 gives 1518 and -12 gives 1488.
        /// </summary>
        private static BattleGame Battle(BattleMatchMode mode, TeamStatus status, int eloDelta)
        {
            var player = new PlayerProgress(UserProfile.NotFromFacebook(PlayerId, "me"), 0, 1500,
                new List<PlayerScore> { new PlayerScore(Category.Sports.ToString(), 3) }, Maybe<Category>.Nothing);
            var opponent = new PlayerProgress(UserProfile.NotFromFacebook(20, "rival"), 0, 1480,
                new List<PlayerScore> { new PlayerScore(Category.History.ToString(), 1) }, Maybe<Category>.Nothing);
            return new BattleGame(5, BattleState.FINISHED, status,
                new TeamProgress("a", new List<PlayerProgress> { player }, 1, 3),
                new TeamProgress("b", new List<PlayerProgress> { opponent }, 0, 1),
                DateTime.UtcNow.AddMinutes(-1), BattleScoreMode.STREAK, mode,
                new List<BattleReward> { new BattleReward(BattleCurrency.Crowns, 25) }, 3,
                new BattlePlayerEloRating(1500 + eloDelta).ToMaybe(), eloDelta);
        }

        /// <summary>
        /// Records Load, ShowCrowns, HidePlayAgain and ShowEloRating in Shown, with their numbers.
        /// Every other call does nothing.
        /// </summary>
        private class Modal : EndOfBattleModal
        {
            public readonly List<string> Shown = new List<string>();

            public event Action<BattleGame> ViewOpened = game => { };
            public event Action ViewClosed = () => { };
            public event Action PlayAgainButtonClicked = () => { };
            public event Action CloseButtonClicked = () => { };

            /// <summary>
            /// Raises ViewOpened, the event the presenter is expected to have hooked when it was
            /// built.
            /// </summary>
            public void Open(BattleGame game) => ViewOpened(game);

            public UniRx.IObservable<Unit> Load(BattleProgress progress, bool isCheckmate)
            {
                Shown.Add("Load");
                return Observable.ReturnUnit();
            }

            public UniRx.IObservable<Unit> Close() => Observable.ReturnUnit();
            public void ShowCrowns(int value) => Shown.Add("ShowCrowns " + value);
            public void HideCrowns() { }
            public void HidePlayAgain() => Shown.Add("HidePlayAgain");
            public void HideRewardsContainer() { }
            public void HideEloRating() { }
            public void ShowEloRating(int battleGameEloDelta) => Shown.Add("ShowEloRating " + battleGameEloDelta);
            public void PlayAgain() { }
        }

        /// <summary>
        /// One flag answers both Elo checks, and the new question screen is always reported on.
        /// </summary>
        private class Features : BattleFeatureCheckerGateway
        {
            private readonly bool eloRating;

            public Features(bool eloRating)
            {
                this.eloRating = eloRating;
            }

            public bool IsEloRatingEnabled() => eloRating;
            public bool IsEloRatingForOpponentEnabled() => eloRating;
            public bool IsNewQuestionScreenEnabled() => true;
        }

        private class Player : BattlePlayerDetailsGateway
        {
            public Maybe<long> GetId() => PlayerId.ToMaybe();
        }
    }
}
