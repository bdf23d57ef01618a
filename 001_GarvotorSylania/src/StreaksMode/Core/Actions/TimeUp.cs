/*
 * Tells the stored game that time ran out on the current question, passing along the power-ups
 * gateway that the game's TimeUp takes.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class TimeUp
    {
        private readonly StreaksGameRepository gameRepository;
        private readonly StreaksPowerUpsGateway powerUpsGateway;

        protected TimeUp()
        {
        }
        
        public TimeUp(StreaksGameRepository gameRepository, StreaksPowerUpsGateway powerUpsGateway)
        {
            this.gameRepository = gameRepository;
            this.powerUpsGateway = powerUpsGateway;
        }

        public virtual void Execute()
        {
            gameRepository.Get().TimeUp(powerUpsGateway);
        }
    }
}
