/*
 * Defines power-up use in streaks mode: using a bomb on a question returns a Maybe that can hold
 * no bombed answers, while double guess and skip take a category and report success as a bool.
 */
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public interface StreaksPowerUpsGateway
    {
        bool HasUsedDoubleGuess();
        void ResetHelps();
        Maybe<BombedAnswers> UseBomb(Question question);
        bool UseDoubleGuess(Category category);
        bool UseSkip(Category category);
    }
}
