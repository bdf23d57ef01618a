/*
 * Looks up a question for a category in the player's current game language through the battle
 * question service. The result is a Maybe, so an empty value means the service returned no
 * question.
 */
using System;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.BattleMode.Core.Actions
{
    public class FindQuestion
    {
        private readonly BattleQuestionServiceGateway questionService;
        private readonly IObserver<Exception> errorPublisher;
        private readonly GameLanguageService gameLanguageService;

        protected FindQuestion()
        {
            //for mocking
        }

        public FindQuestion(BattleQuestionServiceGateway questionService, IObserver<Exception> errorPublisher, GameLanguageService gameLanguageService)
        {
            this.questionService = questionService;
            this.errorPublisher = errorPublisher;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual IObservable<Maybe<Question>> Execute(Category category)
        {
            // The language is read when Execute is called, not when the result is subscribed.
            var selectedLanguage = gameLanguageService.GetGameLanguage();
            // Errors from the lookup are passed through PublishError with errorPublisher.
            return questionService.Find(category, selectedLanguage)
                .PublishError(errorPublisher);
        }
    }
}
