/*
 * Holds one player's state in a battle: profile, remaining chances, Elo rating, per-category
 * scores and the category currently being played, if any. PlayerScore keys a score by a category
 * id string, and TeamProgress matches that string against Category.ToString() when summing scores.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class PlayerProgress
    {
        public PlayerProgress(UserProfile player, int chances, int eloRating, List<PlayerScore> playerScore,
            Maybe<Category> currentCategory)
        {
            Player = player;
            Chances = chances;
            EloRating = eloRating;
            PlayerScore = playerScore;
            CurrentCategory = currentCategory;
        }

        public UserProfile Player { get; private set; }
        public int Chances { get; private set; }
        public int EloRating { get; private set; }
        public List<PlayerScore> PlayerScore { get; private set; }
        public Maybe<Category> CurrentCategory { get; private set; }
    }

    public class PlayerScore
    {
        public PlayerScore(string categoryId, int score)
        {
            CategoryId = categoryId;
            Score = score;
        }

        public string CategoryId { get; private set; }
        /// <summary>
        /// Score has a public setter, unlike the other properties, so it can be changed after
        /// construction.
        /// </summary>
        public int Score { get; set; }
    }
}
