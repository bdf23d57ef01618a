/*
 * Builds analytics events from a finished or exited battle and sends them through Metrics. The
 * player's id comes from BattlePlayerDetailsGateway and selects the BattleProgress view used for
 * every lookup. SendBattleFinishedEvent reads the id's Value directly, while SendExitBattleMetrics
 * sends nothing when no id is available.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Domain.Services
{
    public class BattleMetricsService
    {
        private readonly Metrics metrics;
        private readonly BattlePlayerDetailsGateway playerDetails;

        protected BattleMetricsService()
        {
        }

        public BattleMetricsService(Metrics metrics, BattlePlayerDetailsGateway playerDetails)
        {
            this.metrics = metrics;
            this.playerDetails = playerDetails;
        }

        public virtual void SendBattleFinishedEvent(BattleGame battleGame)
        {
            var battleProgress = battleGame.GetProgress(PlayerId());
            var endReason = ObtainEndReason(battleGame);
            // An expired battle reports its state name; any other state reports the player's
            // TeamStatus name.
            var battleStatus = battleGame.State == BattleState.EXPIRED ? battleGame.State.ToString() : battleProgress.TeamStatus.ToString();

            // A missing first opponent is sent as id -1, and that opponent's chances and Elo fall
            // back to 0 through BattleProgress.
            metrics.BattleFinished(battleGame.Id,
                battleProgress.GetFirstOpponent().SelectOrElse(oppo => oppo.Id, () => -1),
                battleStatus, endReason, battleProgress.GetCurrentPlayerChances(),
                battleProgress.GetFirstOpponentChances(),
                battleGame.GetCrownsReward(), false, battleGame.BattleMatchMode,
                battleProgress.GetFirstOpponentEloRating(), battleGame.EloDelta,
                GetPlayerScores(battleGame), GetOpponentScores(battleGame));
        }

        public virtual void SendExitBattleMetrics(BattleGame battle)
        {
            playerDetails.GetId().Do(id =>
            {
                var battleProgress = battle.GetProgress(id);
                metrics.ExitBattle(battleProgress.GetCurrentPlayerChances(), battleProgress.GetFirstOpponentChances(),
                    battle.HasOpponent(),
                    battle.SecondsLeft(), battle.BattleMatchMode);
            });
        }

        /// <summary>
        /// The checks are ordered, so running out of time wins over checkmate, and anything else
        /// counts as chances running out; e.g. 0 seconds left with a checkmate still gives "Time".
        /// </summary>
        private string ObtainEndReason(BattleGame battleGame)
        {
            if (battleGame.SecondsLeft() <= 0) return "Time";
            if (battleGame.IsFinishedByCheckmate(PlayerId())) return "Checkmate";
            return "Chances";
        }

        private long PlayerId()
        {
            return playerDetails.GetId().Value;
        }

        /// <summary>
        /// Builds one entry per Category value, and calls GetProgress again for each category.
        /// </summary>
        private Collections.Map<Category, int> GetPlayerScores(BattleGame battleGame)
        {
            var playerScore = Collections.Map.Of<Category, int>();
            foreach (var cat in EnumEx.GetValues<Category>())
                playerScore.Put(cat, battleGame.GetProgress(PlayerId()).GetPlayerTeamScore(cat));
            return playerScore;
        }

        private Collections.Map<Category, int> GetOpponentScores(BattleGame battleGame)
        {
            var oppoScore = Collections.Map.Of<Category, int>();
            foreach (var cat in EnumEx.GetValues<Category>())
                oppoScore.Put(cat, battleGame.GetProgress(PlayerId()).GetOpponentTeamScore(cat));
            return oppoScore;
        }
    }
}
