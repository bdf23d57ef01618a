/*
 * Immutable pair of answer ordinals, fixed in the constructor; the private setters leave no
 * outside way to change them.
 */
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Shared.Core
{
    public class BombedAnswers
    {
        public BombedAnswers(AnswerOrdinal first, AnswerOrdinal second)
        {
            First = first;
            Second = second;
        }

        public AnswerOrdinal First { get; private set; }
        public AnswerOrdinal Second { get; private set; }
    }
}
