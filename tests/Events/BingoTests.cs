/*
 * Builds a 5x5 bingo card through GenerateCard with balanced categories and a fixed target score,
 * then marks tiles column by column. One test marks tiles correct until the result leaves
 * InProgress and expects a win before all 25 tiles. The other marks every tile incorrect and
 * expects Lose only on the last tile, with no correct answers.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Actions;
using Garvotor.Sylania.Bingo.Core.CategoriesFactories;
using UniRx;
using Xunit;

namespace Tests.Events
{
    public class BingoTests
    {
        /// <summary>
        /// Gives 5 × 5 = 25 tiles per card.
        /// </summary>
        private const int LineSize = 5;

        [Fact]
        public void AnsweringTilesRightReachesTheTargetAndWins()
        {
            var card = NewCard(60);

            var answered = 0;
            var result = BingoResult.InProgress;
            foreach (var tile in Tiles())
            {
                result = card.MarkTileAsCorrect(tile);
                answered++;
                // Stops at the first result that is not InProgress, so answered counts the tiles
                // needed to win.
                if (result != BingoResult.InProgress)
                {
                    break;
                }
            }

            Assert.Equal(BingoResult.Win, result);
            Assert.True(card.GetCurrentScore() >= 60);
            Assert.True(answered < LineSize * LineSize);
        }

        [Fact]
        public void AFullCardShortOfTheTargetLoses()
        {
            var card = NewCard(60);

            var results = Tiles().Select(card.MarkTileAsIncorrect).ToList();

            // Every mark before the 25th stays InProgress, and only the final mark on the full
            // card loses.
            Assert.All(results.Take(results.Count - 1), result => Assert.Equal(BingoResult.InProgress, result));
            Assert.Equal(BingoResult.Lose, results.Last());
            Assert.Equal(0, card.GetCorrectAnswers());
        }

        private static BingoCard NewCard(int targetScore)
        {
            // The card is read right after Subscribe, so GenerateCard must emit during that call;
            // otherwise null is returned.
            BingoCard card = null;
            new GenerateCard(new BalancedCategoriesFactory(LineSize), new Target(targetScore)).Execute()
                .Subscribe(it => card = it);
            return card;
        }

        /// <summary>
        /// Yields positions column-major: (0,0), (0,1) … (0,4), (1,0) … (4,4).
        /// </summary>
        private static IEnumerable<TilePosition> Tiles()
        {
            for (var column = 0; column < LineSize; column++)
            {
                for (var row = 0; row < LineSize; row++)
                {
                    yield return new TilePosition(column, row);
                }
            }
        }

        /// <summary>
        /// Supplies the fixed target score the card is generated with.
        /// </summary>
        private class Target : BingoConfigurationFetcher
        {
            private readonly int score;

            public Target(int score)
            {
                this.score = score;
            }

            public int GetTargetScore() => score;
        }
    }
}
