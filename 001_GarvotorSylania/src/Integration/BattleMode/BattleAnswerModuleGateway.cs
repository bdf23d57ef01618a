/*
 * Connects battle answers to the questions module. Answering events are sent out through the event
 * publisher, and the totals of right and wrong answers are read back from the question answer
 * service.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain.Services;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Publishes battle answers to the questions module, which keeps the totals of right and wrong
    /// answers.
    /// </summary>
    public class BattleAnswerModuleGateway : BattleAnswerGateway
    {
        private readonly AnswerEventPublisher answerEventPublisher;
        private readonly QuestionAnswerService questionAnswerService;

        public BattleAnswerModuleGateway(AnswerEventPublisher answerEventPublisher,
            QuestionAnswerService questionAnswerService)
        {
            this.answerEventPublisher = answerEventPublisher;
            this.questionAnswerService = questionAnswerService;
        }

        /// <summary>
        /// Publishes a StartAnsweringEvent, which carries no data.
        /// </summary>
        public void PublishStartAnswering()
        {
            answerEventPublisher.Publish(new StartAnsweringEvent());
        }

        /// <summary>
        /// The flag is passed unchanged into QuestionAnsweredEvent, where true marks a right
        /// answer.
        /// </summary>
        public void PublishQuestionAnswered(bool correct)
        {
            answerEventPublisher.Publish(new QuestionAnsweredEvent(correct));
        }

        public int GetTotalAnswersCorrect()
        {
            return questionAnswerService.GetTotalCorrect();
        }

        public int GetTotalAnswersIncorrect()
        {
            return questionAnswerService.GetTotalIncorrect();
        }
    }
}
