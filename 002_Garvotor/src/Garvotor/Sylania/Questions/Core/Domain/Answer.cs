/*
 * Records whether one answer was right. IsIncorrect is always the negation of IsCorrect, which is
 * fixed at construction.
 */
namespace Garvotor.Sylania.Questions.Core.Domain
{
    public class Answer
    {
        private readonly bool correct;


        public Answer(bool correct)
        {
            this.correct = correct;
        }

        public bool IsCorrect()
        {
            return correct;
        }

        public bool IsIncorrect()
        {
            return !correct;
        }
    }
}
