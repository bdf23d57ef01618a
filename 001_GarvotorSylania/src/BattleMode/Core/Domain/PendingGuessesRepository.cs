/*
 * Asynchronous store for a pending guess. Find, Clean and Put all return observables, so callers
 * chain on their completion.
 */
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public interface PendingGuessesRepository
    {
        IObservable<PendingGuess> Find();
        IObservable<Unit> Clean();
        IObservable<Unit> Put(PendingGuess pendingGuess);
    }
}
