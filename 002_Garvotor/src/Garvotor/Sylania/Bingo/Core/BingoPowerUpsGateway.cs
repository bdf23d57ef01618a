/*
 * Power-up hooks for a bingo question. UseBomb, given the correct answer and the category, returns
 * BombedAnswers inside a Maybe that may be empty. UseDoubleGuess and UseSkip return a plain bool.
 */
using Functional.Maybe;
using Garvotor.Sylania.PowerUps;

using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core
{
    public interface BingoPowerUpsGateway
    {
        Maybe<BombedAnswers> UseBomb(AnswerOrdinal correctAnswer, Category category);

        bool UseDoubleGuess(Category category);

        bool UseSkip(Category category);
    }
}
