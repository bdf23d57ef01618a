/*
 * Power-up use during a battle question. Bomb, skip and double guess each take the category; the
 * used power-ups are read as a list and cleared by ClearUsedPowerUps.
 */
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattlePowerUpsGateway
    {
        /// <summary>
        /// Only the bomb needs the correct answer, and it returns the bombed answers as a Maybe.
        /// Skip and double guess report a bool instead.
        /// </summary>
        Maybe<BombedAnswers> UseBomb(AnswerOrdinal correctAnswer, Category category);

        bool UseSkipQuestion(Category category);
        bool UseDoubleGuess(Category category);

        List<BattlePowerUp> GetUsedPowerUps();

        void ClearUsedPowerUps();
    }
}
