/*
 * Describes how one category's score changes, as a from/to pair of player-team and opponent-team
 * scores, and reports which team leads before and after. It can be built from raw scores or from
 * two CategoryStatus snapshots of the same category.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using System;

namespace Garvotor.Sylania.BattleMode.Presentation.BattleContent
{
    public class BattleAnimation
    {
        public Category Category {private set; get;}
        public int OriginPlayerScore {private set; get;}
        public int OriginOpponentScore {private set; get;}
        public int DestinationPlayerScore {private set; get;}
        public int DestinationOpponentScore {private set; get;}

        public BattleAnimation(Category category, int originPlayerScore, int originOpponentScore, int destinationPlayerScore, int destinationOpponentScore)
        {
            Category = category;
            OriginPlayerScore = originPlayerScore;
            OriginOpponentScore = originOpponentScore;
            DestinationPlayerScore = destinationPlayerScore;
            DestinationOpponentScore = destinationOpponentScore;
        }

        public BattleAnimation(CategoryStatus previousStatus, CategoryStatus newStatus)
        {
            // Both snapshots must be of the same category, because the animation carries a single
            // Category.
            if (previousStatus.Category != newStatus.Category) {
                throw new Exception("Can't create animation between different categories");
            }
            Category = previousStatus.Category;
            OriginPlayerScore = previousStatus.PlayerTeamScore;
            OriginOpponentScore = previousStatus.OpponentTeamScore;
            DestinationPlayerScore = newStatus.PlayerTeamScore;
            DestinationOpponentScore = newStatus.OpponentTeamScore;
        }

        /// <summary>
        /// The leader is the side with the strictly higher score, and ties, including 0–0, give
        /// Team.None; for example, origin scores of 3 and 2 return PlayerTeam.
        /// </summary>
        public Team OriginTeam() {
            if (OriginPlayerScore > OriginOpponentScore) {
                return Team.PlayerTeam;
            } else if (OriginPlayerScore < OriginOpponentScore) {
                return Team.OpponentTeam;
            }

            return Team.None;
        }

        /// <summary>
        /// Uses the same rule on the destination scores, so a change from 3–2 to 3–3 goes from
        /// PlayerTeam to None.
        /// </summary>
        public Team DestinationTeam() {
            if (DestinationPlayerScore > DestinationOpponentScore) {
                return Team.PlayerTeam;
            } else if (DestinationPlayerScore < DestinationOpponentScore) {
                return Team.OpponentTeam;
            }

            return Team.None;
        }
    }
}
