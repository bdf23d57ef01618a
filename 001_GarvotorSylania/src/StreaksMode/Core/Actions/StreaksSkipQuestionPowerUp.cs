/*
 * Spends a skip power-up for the given category. The stored game's current question is skipped
 * only when the gateway reports the power-up was used.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class StreaksSkipQuestionPowerUp
    {
        private readonly StreaksPowerUpsGateway powerUpsGateway;
        private readonly StreaksGameRepository gameRepository;

        protected StreaksSkipQuestionPowerUp()
        {
        }

        public StreaksSkipQuestionPowerUp(StreaksPowerUpsGateway powerUpsGateway, StreaksGameRepository gameRepository)
        {
            this.powerUpsGateway = powerUpsGateway;
            this.gameRepository = gameRepository;
        }

        public virtual bool Execute(Category category)
        {
            var skipped = powerUpsGateway.UseSkip(category);
            if (skipped)
            {
                var game = gameRepository.Get();
                game.SkipQuestion();
            }
            
            // Returns the gateway's answer so callers know whether a skip happened; on false the
            // game is left untouched.
            return skipped;
        }
    }
}
