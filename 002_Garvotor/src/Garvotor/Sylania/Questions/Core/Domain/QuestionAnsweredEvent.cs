/*
 * Answer event published once a question is answered; it carries only whether the answer was
 * correct.
 */
namespace Garvotor.Sylania.Questions.Core.Domain
{

    public class QuestionAnsweredEvent : AnswerEvent
    {
        private readonly bool correct;

        public QuestionAnsweredEvent(bool correct)
        {
            this.correct = correct;
        }

        public bool IsCorrect()
        {
            return correct;
        }
    }
}
