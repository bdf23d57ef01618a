/*
 * Holds an immutable snapshot of one battle: its state, both teams' progress, finish time, rewards
 * and Elo result. Most queries rebuild a BattleProgress for the given player from both teams and
 * the team status, then read that player's and the opponent's chances and scores from it. Timing
 * checks all use SecondsLeft, which is measured against the system UTC clock.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.BattleMode.Core.Domain {
    public class BattleGame {
        public BattleGame(long id, BattleState state, TeamStatus teamStatus, TeamProgress teamProgressA, TeamProgress teamProgressB, DateTime finishTime, BattleScoreMode battleScoreMode, BattleMatchMode battleMatchMode, List<BattleReward> rewards, int chancesByPlayer, Maybe<BattlePlayerEloRating> newEloRating, int eloDelta) {
            this.Id = id;
            this.State = state;
            this.TeamStatus = teamStatus;
            this.TeamProgressA = teamProgressA;
            this.TeamProgressB = teamProgressB;
            this.FinishTime = finishTime;
            this.BattleScoreMode = battleScoreMode;
            this.BattleMatchMode = battleMatchMode;
            this.Rewards = rewards;
            this.ChancesByPlayer = chancesByPlayer;
            this.NewEloRating = newEloRating;
            this.EloDelta = eloDelta;
        }

        public long Id { get; private set; }
        public BattleState State { get; private set; }
        public TeamStatus TeamStatus { get; private set; }
        public TeamProgress TeamProgressA { get; private set; }
        public TeamProgress TeamProgressB { get; private set; }
        public BattleScoreMode BattleScoreMode { get; private set; }
        public BattleMatchMode BattleMatchMode { get; private set; }
        public List<BattleReward> Rewards { get; private set; }
        public DateTime FinishTime { get; private set; }
        public int ChancesByPlayer { get; private set; }
        public Maybe<BattlePlayerEloRating> NewEloRating { get; private set; }
        public int EloDelta { get; private set; }

        /// <summary>
        /// Cuts off toward zero, so 7.9 seconds left gives 7, and the result turns negative once
        /// the finish time has passed.
        /// </summary>
        public int SecondsLeft() {
            return (int)(this.FinishTime - DateTime.UtcNow).TotalSeconds;
        }

        public bool IsFinished() {
            return this.State == BattleState.FINISHED;
        }

        public bool IsExpired() {
            return this.State == BattleState.EXPIRED;
        }

        public BattleProgress GetProgress(long playerId) {
            return BattleProgress.Create(this.TeamProgressA, this.TeamProgressB, playerId, this.TeamStatus);
        }

        public bool PlayerHasChances(long playerId) {
            return GetProgress(playerId).PlayerHasChances();
        }

        public bool IsActive() {
            return State == BattleState.ACTIVE;
        }

        /// <summary>
        /// This overload looks only at team B having players and does not depend on the player.
        /// </summary>
        public bool HasOpponent() {
            return TeamProgressB.PlayersProgress.Count > 0;
        }

        /// <summary>
        /// Returns the amount of the first crown reward, or 0 when there is none.
        /// </summary>
        public virtual int GetCrownsReward() {
            return Rewards.Where(reward => reward.IsCrown()).Select(crownReward => crownReward.amount).FirstMaybe().OrElse(0);
        }

        public bool IsFriendlyTeamDuel() {
            return this.BattleMatchMode == BattleMatchMode.FRIENDLY_TEAM_DUEL;
        }

        /// <summary>
        /// True when the battle finished while time was still left and the player or first opponent
        /// still had chances.
        /// </summary>
        public bool IsFinishedByCheckmate(long playerId) {
            return this.IsFinished() && this.HasTimeLeft() && this.SomePlayerHasChances(playerId);
        }

        public bool IsJustStarted(long playerId) {
            var playerProgress = this.GetProgress(playerId);
            var playerTotalChances = playerProgress.GetCurrentPlayerChances();
            // Without an opponent, the opponent's chances count as full, so only the player's
            // chances and both scores decide.
            var opponentTotalChances = playerProgress.HasOpponent() ? playerProgress.GetFirstOpponentChances() : this.ChancesByPlayer;
            var playerTotalScore = playerProgress.GetPlayerTeamTotalScore();
            var opponentTotalScore = playerProgress.GetOpponentTeamTotalScore();

            // For example, with ChancesByPlayer 3, both sides must still have 3 chances and both
            // team scores must be 0.
            return (playerTotalChances == this.ChancesByPlayer) && (opponentTotalChances == this.ChancesByPlayer) && (playerTotalScore == 0) && (opponentTotalScore == 0);
        }

        /// <summary>
        /// At 6 seconds left, this and HasEnoughSecondsToPlay are both false.
        /// </summary>
        public bool IsTimedUp() {
            return SecondsLeft() <= 5;
        }

        /// <summary>
        /// True only at exactly one remaining chance.
        /// </summary>
        public bool IsLastChance(long playerId) {
            return GetProgress(playerId).GetCurrentPlayerChances() == 1;
        }

        private bool HasTimeLeft() {
            return SecondsLeft() > 0;
        }

        public bool HasEnoughSecondsToPlay() {
            return SecondsLeft() > 6;
        }

        public bool HasOpponent(long playerId) {
            return GetProgress(playerId).HasOpponent();
        }

        private bool SomePlayerHasChances(long playerId) {
            var playerProgress = GetProgress(playerId);
            return playerProgress.GetCurrentPlayerChances() > 0 || playerProgress.GetFirstOpponentChances() > 0;
        }


    }
}
