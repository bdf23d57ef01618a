/*
 * Begins a step of a pending game and then pops the used power-ups.
 */
using Garvotor.Sylania.PowerUps.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class StartStep
    {
        private readonly PendingGameRepository pendingGameRepository;
        private readonly PowerUpsUsed powerUpsUsed;

        protected StartStep()
        {
        }

        public StartStep(PendingGameRepository pendingGameRepository, PowerUpsUsed powerUpsUsed)
        {
            this.pendingGameRepository = pendingGameRepository;
            this.powerUpsUsed = powerUpsUsed;
        }

        public virtual void Execute(long gameId)
        {
            pendingGameRepository.Start(gameId);
            // This runs after the repository start. Pop's return value, which TimeUp keeps, is
            // dropped here.
            CleanUsedPowerUps();
        }

        private void CleanUsedPowerUps()
        {
            powerUpsUsed.Pop();
        }
    }
}
