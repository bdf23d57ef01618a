/*
 * Holds one team's players, categories won and questions guessed, and answers queries over its
 * players. Category scores are summed across every player by comparing each PlayerScore.CategoryId
 * with the category's ToString() name.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class TeamProgress
    {
        public TeamProgress(string teamId, List<PlayerProgress> playersProgress, int categoriesWon,
            int questionsGuessed)
        {
            TeamId = teamId;
            PlayersProgress = playersProgress;
            CategoriesWon = categoriesWon;
            QuestionsGuessed = questionsGuessed;
        }

        public string TeamId { get; private set; }
        public List<PlayerProgress> PlayersProgress { get; private set; }
        public int CategoriesWon { get; private set; }
        public int QuestionsGuessed { get; private set; }

        /// <summary>
        /// E.g. two players with scores 4 and 2 in the category give 6. Entries for other
        /// categories are ignored, and a category with no entries gives 0.
        /// </summary>
        public int GetTotalScoreFor(Category category)
        {
            return PlayersProgress.Sum(progress =>
                progress.PlayerScore.Where(score =>
                    score.CategoryId.Equals(category.ToString())).Sum(score => score.Score));
        }

        public bool HasPlayer(long playerId)
        {
            return PlayersProgress.Any(progress => progress.Player.Id == playerId);
        }

        /// <summary>
        /// First throws if the id is not on this team, so HasPlayer is the check to make when
        /// membership is uncertain.
        /// </summary>
        public int GetChancesFor(long playerId)
        {
            return PlayersProgress.First(progress => progress.Player.Id == playerId).Chances;
        }
    }
}
