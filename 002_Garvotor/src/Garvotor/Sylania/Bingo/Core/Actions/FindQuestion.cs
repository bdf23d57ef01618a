/*
 * Looks up a bingo question for a category in the player's current game language. Execute reads
 * the language from the language gateway on each call and passes it with the category to the
 * question service. Any error from the resulting stream is routed to the injected error observer.
 * The result is a Maybe, so an empty value means no question matched rather than an error.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Bingo.Core.Actions
{
    public class FindQuestion
    {
        private readonly Shared.BingoQuestionServiceGateway questionService;
        private readonly Shared.BingoGameLanguageGateway gameLanguageService;
        private readonly IObserver<System.Exception> errorPublisher;

        protected FindQuestion()
        {
        }

        public FindQuestion(
            Shared.BingoQuestionServiceGateway questionService,
            IObserver<System.Exception> errorPublisher,
            Shared.BingoGameLanguageGateway gameLanguageService)
        {
            this.questionService = questionService;
            this.errorPublisher = errorPublisher;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual IObservable<Maybe<Garvotor.Sylania.Questions.Core.Domain.Question>> Execute(Category category)
        {
            string gameLanguage = gameLanguageService.GetGameLanguage();
            return questionService.Find(category, gameLanguage)
                .PublishError(errorPublisher);
        }
    }
}
