/*
 * Declares streaks-mode power-up operations. Skip and double guess act on a category and return a
 * success flag, bomb acts on a question and returns optional bombed answers. It also offers a
 * double-guess usage check and a reset.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public interface PowerUpsGateway {
        bool UseSkip(Category category);
        
        Maybe<BombedAnswers> UseBomb(Question question);
        bool UseDoubleGuess(Category category);
    bool HasUsedDoubleGuess();
        
        void ResetHelps();
    }
}
