using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Errors;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using UniRx;
using static Garvotor.Sylania.Shared.Core.EntryPointObservableEx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.ClassicMode.Core.Actions {

    public class FindQuestion
    {
        private readonly ClassicQuestionServiceGateway questionService;
        private readonly IObserver<Exception> errorPublisher;
        private readonly GameLanguageService gameLanguageService;

        protected FindQuestion()
        { }

        public FindQuestion(ClassicQuestionServiceGateway questionService, IObserver<Exception> errorPublisher, GameLanguageService gameLanguageService)
        {
            this.questionService = questionService;
            this.errorPublisher = errorPublisher;
            this.gameLanguageService = gameLanguageService;
        }

        /// <summary>
        /// Falls back to the service's default language when gameLanguage is not supported. For
        /// example, an unsupported code is replaced by GetDefaultLanguage() before the lookup. The
        /// result is a Maybe, so an empty answer arrives as a value rather than as an error.
        /// </summary>
        public virtual IObservable<Maybe<Question>> Execute(Category category, string gameLanguage)
        {            
            var language = gameLanguageService.IsSupportedLanguage(gameLanguage) ? gameLanguage : gameLanguageService.GetDefaultLanguage();
            return questionService.Find(category, language)
                .PublishError(errorPublisher);
        }
    }
}
