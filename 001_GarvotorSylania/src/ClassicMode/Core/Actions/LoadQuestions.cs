/*
 * Refreshes classic-mode questions for the current game language and hides any refresh failure
 * from callers.
 */
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Shared.Core.Service;
using System;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class LoadQuestions
    {
        private readonly ClassicQuestionServiceGateway questionService;
        private readonly GameLanguageService gameLanguageService;

        public LoadQuestions(ClassicQuestionServiceGateway questionService, GameLanguageService gameLanguageService)
        {
            this.questionService = questionService;
            this.gameLanguageService = gameLanguageService;
        }

        public IObservable<Unit> Execute()
        {
            // The language is read once per Execute call, before anyone subscribes.
            var gameLanguage = gameLanguageService.GetGameLanguage();
            // Catch replaces any error with one Unit and then completion, so subscribers see
            // success even when the refresh fails.
            return questionService.Refresh(gameLanguage).Catch((Exception _) => Observable.ReturnUnit());
        }
    }
}
