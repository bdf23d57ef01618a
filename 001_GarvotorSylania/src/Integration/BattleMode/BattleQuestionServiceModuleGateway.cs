/*
 * Passes battle mode's question lookups and refreshes to the question warehouse's question service
 * without changes. The Maybe from Find comes straight from the service, so an empty one means the
 * service had no question for that category and language.
 */
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Integration.BattleMode
{
    /// <summary>
    /// Battle questions, taken from the question warehouse.
    /// </summary>
    public class BattleQuestionServiceModuleGateway : BattleQuestionServiceGateway
    {
        private readonly QuestionService questionService;

        public BattleQuestionServiceModuleGateway(QuestionService questionService)
        {
            this.questionService = questionService;
        }

        public IObservable<Maybe<Question>> Find(Category category, string language)
        {
            return questionService.Find(category, language);
        }

        public IObservable<Unit> Refresh(string language)
        {
            return questionService.Refresh(language);
        }
    }
}
