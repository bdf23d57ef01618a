/*
 * Starts a new streaks game in the current game language, stores the returned game and records a
 * start metric. Any error is handed to errorPublisher.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class StartGame
    {
        private readonly StreaksModeGateway gateway;
        private readonly StreaksGameRepository gameRepository;
        private readonly IObserver<Exception> errorPublisher;
        private readonly GameLanguageService gameLanguageService;
        private readonly Metrics metrics;

        protected StartGame()
        {
        }

        public StartGame(
            StreaksModeGateway gateway,
            StreaksGameRepository gameRepository,
            IObserver<Exception> errorPublisher, GameLanguageService gameLanguageService, Metrics metrics)
        {
            this.gateway = gateway;
            this.gameRepository = gameRepository;
            this.errorPublisher = errorPublisher;
            this.gameLanguageService = gameLanguageService;
            this.metrics = metrics;
        }

        public virtual IObservable<StreaksModeGame> Execute()
        {   
            // The game is put into the repository before the metric is recorded. Both side effects
            // run only once the result is subscribed, for each game the gateway emits. The
            // language is read when Execute runs.
            return gateway.StartGame(gameLanguageService.GetGameLanguage())
                                    .Do(gameRepository.Put)
                                    .Do(_ => metrics.StartStreaksMode())
                                    .PublishError(errorPublisher);
        }
    }
}
