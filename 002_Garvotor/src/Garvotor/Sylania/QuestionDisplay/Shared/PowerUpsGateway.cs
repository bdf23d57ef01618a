/*
 * Power-up contract that reports each PowerUp's gold cost and CurrencyPowerUp. It also tries to
 * spend a power-up for a category and game mode, with an optional step type string that defaults
 * to null.
 */
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.QuestionDisplay.Shared
{
    public interface PowerUpsGateway
    {
        int GetGoldCost(PowerUp powerUp);
        CurrencyPowerUp GetCurrency(PowerUp powerUp);
        /// <summary>
        /// Bomb needs the correct ordinal and returns a Maybe&lt;BombedAnswers&gt; that may be
        /// empty; the other three report their result as a bool.
        /// </summary>
        Maybe<BombedAnswers> TryToUseBomb(AnswerOrdinal correctAnswer, Category category, GameMode gameMode, string stepType = null);
        bool TryToUseDoubleGuess(Category category, GameMode gameMode, string stepType = null);
        bool TryToUseExtraTime(Category category, GameMode gameMode, string stepType = null);
        bool TryToUseSkip(Category category, GameMode gameMode, string stepType = null);
    }
}
