/*
 * Clears stored pending guesses by delegating to PendingGuessesRepository.Clean, the same call
 * SendPendingGuess makes once it is done. The repository's observable is returned unchanged.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat
{
    public class DeletePendingGuess
    {
        private readonly PendingGuessesRepository pendingGuessesRepository;
        
        protected DeletePendingGuess()
        {
            //for mocking
        }

        public DeletePendingGuess(PendingGuessesRepository pendingGuessesRepository)
        {
            this.pendingGuessesRepository = pendingGuessesRepository;
        }

        public virtual IObservable<Unit> Execute()
        {
            return pendingGuessesRepository.Clean();
        }
    }
}
