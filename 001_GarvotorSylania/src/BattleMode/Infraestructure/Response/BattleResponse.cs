/*
 * A JSON-bound object for a battle that ToGame turns into the domain BattleGame, converting
 * strings to enums and dates through shared extension helpers. Newtonsoft.Json fills the fields by
 * the names in their JsonProperty attributes.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using Newtonsoft.Json;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Response
{
    /// <summary>
    /// Wire shape of a battle as the battle endpoints send it. Enums travel as their names; an
    /// unknown name falls back to the first member (team status: NO_RESULT). A missing
    /// "new_elo_rating" means the rating did not change.
    /// </summary>
    public class BattleResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("state")]
        public string State;

        [JsonProperty("team_status")]
        public string TeamStatus;

        [JsonProperty("team_a")]
        public TeamProgressResponse TeamA;

        [JsonProperty("team_b")]
        public TeamProgressResponse TeamB;

        [JsonProperty("finish_time")]
        public string FinishTime;

        [JsonProperty("score_mode")]
        public string ScoreMode;

        [JsonProperty("battle_mode")]
        public string BattleMode;

        [JsonProperty("rewards")]
        public List<CrownRewardResponse> Rewards;

        [JsonProperty("chances_by_player")]
        public int ChancesByPlayer;

        /// <summary>
        /// Nullable so that an absent rating can be told apart from a rating of zero.
        /// </summary>
        [JsonProperty("new_elo_rating")]
        public int? NewEloRating;

        [JsonProperty("elo_delta")]
        public int EloDelta;

        public BattleGame ToGame()
        {
            // A null rewards list becomes empty. Each entry becomes a crown reward with its
            // amount, so entries of 10 and 5 give two crown rewards of 10 and 5.
            var rewards = (Rewards ?? new List<CrownRewardResponse>())
                .Select(reward => new BattleReward(BattleCurrency.Crowns, reward.Amount)).ToList();
            var newEloRating = NewEloRating.HasValue
                ? new BattlePlayerEloRating(NewEloRating.Value).ToMaybe()
                : Maybe<BattlePlayerEloRating>.Nothing;
            // Each ToEnum call passes its own fallback: an unrecognised state gives
            // WAITING_OPPONENTS, an unrecognised score mode gives STREAK and an unrecognised
            // battle mode gives DUEL.
            return new BattleGame(Id, State.ToEnum(BattleState.WAITING_OPPONENTS),
                TeamStatus.ToEnum(Core.Domain.TeamStatus.NO_RESULT), TeamA.ToTeamProgress(), TeamB.ToTeamProgress(),
                FinishTime.ToDateTime(), ScoreMode.ToEnum(BattleScoreMode.STREAK),
                BattleMode.ToEnum(BattleMatchMode.DUEL), rewards, ChancesByPlayer, newEloRating, EloDelta);
        }
    }
}
