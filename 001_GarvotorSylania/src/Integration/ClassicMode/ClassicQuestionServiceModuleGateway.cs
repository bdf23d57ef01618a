using Functional.Maybe;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// The classic game takes its questions from the question warehouse, which keeps a stock per
    /// category and fetches more before it runs out.
    /// </summary>
    public class ClassicQuestionServiceModuleGateway : ClassicQuestionServiceGateway
    {
        private readonly QuestionService questionService;

        public ClassicQuestionServiceModuleGateway(QuestionService questionService)
        {
            this.questionService = questionService;
        }

        public IObservable<Unit> Refresh(string language)
        {
            return questionService.Refresh(language);
        }

        public IObservable<Maybe<Question>> Find(Category category, string language)
        {
            return questionService.Find(category, language);
        }
    }
}
