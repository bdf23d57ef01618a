/*
 * Records a pending guess. It combines the game id, match mode, category and question id with the
 * current game language into a PendingGuess and stores it through the repository, where
 * SendPendingGuess later finds it.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat
{
    public class SavePendingGuess
    {
        private readonly PendingGuessesRepository pendingGuessesRepository;
        private readonly GameLanguageService gameLanguageService;

        protected SavePendingGuess()
        {
            //for mocking
        }

        public SavePendingGuess(PendingGuessesRepository pendingGuessesRepository, GameLanguageService gameLanguageService)
        {
            this.pendingGuessesRepository = pendingGuessesRepository;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual IObservable<Unit> Execute(long gameId, BattleMatchMode battleMatchMode, Category questionCategory, long questionId)
        {
            // CreatePendingGuessWith runs as soon as Execute is called, because Observable.Return
            // takes an already built value. The stored language is therefore the one active at
            // call time, while Put runs only once the result is subscribed.
            return Observable.Return(CreatePendingGuessWith(gameId, battleMatchMode, questionCategory, questionId))
                .SelectMany(pendingGuess => pendingGuessesRepository.Put(pendingGuess));
        }

        private PendingGuess CreatePendingGuessWith(long gameId, BattleMatchMode battleMatchMode, Category questionCategory, long questionId)
        {
            return new PendingGuess(gameId, battleMatchMode, questionCategory, gameLanguageService.GetGameLanguage(), questionId);
        }
    }
}
