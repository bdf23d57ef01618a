/*
 * Submits the stored game's guess history with the consumables used, in the current game language.
 * When the returned stage state carries a game, that game replaces the stored one. Errors are
 * handed to errorPublisher through PublishError.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class SendGuesses
    {
        private readonly StreaksModeGateway gateway;
        private readonly StreaksGameRepository gameRepository;
        private readonly IObserver<Exception> errorPublisher;
        private readonly GameLanguageService gameLanguageService;
        private readonly ConsumablesRepository consumablesRepository;

        protected SendGuesses()
        {
        }

        public SendGuesses(StreaksModeGateway gateway, StreaksGameRepository gameRepository, ConsumablesRepository consumablesRepository,
            IObserver<Exception> errorPublisher, GameLanguageService gameLanguageService)
        {
            this.gateway = gateway;
            this.gameRepository = gameRepository;
            this.consumablesRepository = consumablesRepository;
            this.errorPublisher = errorPublisher;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual IObservable<StageState> Execute()
        {
            // Consumables, language and guess history are gathered when Execute runs, not when the
            // returned observable is subscribed.
            var consumablesUsed = consumablesRepository.Take();
            
            // The game is stored only when the stage state contains one; an empty Maybe leaves the
            // repository as it is.
            return gateway.SendGuesses(gameLanguageService.GetGameLanguage(), gameRepository.Get().GuessesHistory(), consumablesUsed)
                .Do(stageState => stageState.Game.Do(gameRepository.Put))
                .PublishError(errorPublisher);
        }

    }
}
