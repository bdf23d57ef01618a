/*
 * Reports whether a pending game is stored. The answer is synchronous, unlike the other actions,
 * which return observables.
 */
using Garvotor.Sylania.PowerUps.Core.Domain;
using Functional.Maybe;
using static Functional.Maybe.MaybeSomethingNothingHelpers;

namespace Garvotor.Sylania.ClassicMode.Core.Actions {

    public class HasGameInProgress
    {
        private readonly PendingGameRepository pendingGameRepository;

        protected HasGameInProgress()
        { }

        public HasGameInProgress(PendingGameRepository pendingGameRepository)
        {
            this.pendingGameRepository = pendingGameRepository;
        }

        public virtual bool Execute()
        {
            // True only when Find returns Something. Nothing maps to false.
            return pendingGameRepository.Find().IsSomething();
        }
    }
}
