/*
 * Keeps a running tally of right and wrong answers by listening to the publisher. A
 * StartAnsweringEvent empties the repository, and each QuestionAnsweredEvent appends one result.
 * The totals are counted afresh from the repository on every call.
 */
using System.Linq;
using UniRx;

namespace Garvotor.Sylania.Questions.Core.Domain.Services
{
    public class QuestionAnswerService
    {
        private readonly AnswerEventPublisher answerEventPublisher;
        private readonly QuestionAnswerRepository questionAnswerRepository;

        public QuestionAnswerService(AnswerEventPublisher answerEventPublisher, QuestionAnswerRepository questionAnswerRepository)
        {
            this.answerEventPublisher = answerEventPublisher;
            this.questionAnswerRepository = questionAnswerRepository;
            // Because the subscriptions are made here, events published before this service is
            // constructed are not counted.
            SubscribeToAnswerEvents();
        }

        private void SubscribeToAnswerEvents()
        {
            answerEventPublisher.GetEvents<StartAnsweringEvent>().Subscribe(e => ClearAnswers());
            answerEventPublisher.GetEvents<QuestionAnsweredEvent>().Subscribe(AddQuestionAnswered);
        }

        public int GetTotalCorrect()
        {
            // Example: stored results true, false, true give 2 here and 1 from GetTotalIncorrect.
            return questionAnswerRepository.GetAnswers().Count(answer => answer.IsCorrect());
        }

        public int GetTotalIncorrect()
        {
            return questionAnswerRepository.GetAnswers().Count(answer => answer.IsIncorrect());
        }

        private void ClearAnswers()
        {
            questionAnswerRepository.Clear();
        }

        private void AddQuestionAnswered(QuestionAnsweredEvent questionAnswered)
        {
            questionAnswerRepository.Add(questionAnswered.IsCorrect());
        }
    }
}
