/*
 * Holds one category's player-team and opponent-team scores as a value that cannot be changed from
 * outside the class, derives its owner from the higher score, and compares by value.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleContent {
    public class CategoryStatus {
        public Category Category { get; private set; }
        public int PlayerTeamScore { get; private set; }
        public int OpponentTeamScore { get; private set; }

        public CategoryStatus(Category category, int playerTeamScore, int opponentTeamScore) {
            Category = category;
            PlayerTeamScore = playerTeamScore;
            OpponentTeamScore = opponentTeamScore;
        }

        /// <summary>
        /// The strictly higher score wins, so 3 against 3 gives Team.None.
        /// </summary>
        public Team OwningTeam() {
            if (PlayerTeamScore > OpponentTeamScore) return Team.PlayerTeam;
            if (PlayerTeamScore < OpponentTeamScore) return Team.OpponentTeam;
            return Team.None;
        }

        /// <summary>
        /// Overloads rather than overrides Equals and compares all three fields; other must be
        /// non-null because its members are read directly.
        /// </summary>
        public bool Equals(CategoryStatus other) {
            return Category == other.Category && PlayerTeamScore == other.PlayerTeamScore &&
                   OpponentTeamScore == other.OpponentTeamScore;
        }
    }
}
