/*
 * Applies a player's answer to the stored game. Execute loads the game and passes the chosen
 * answer, the power-ups gateway and the new-question-screen feature flag to the game's own Guess,
 * which produces the result.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Shared;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class Guess
    {
        private readonly StreaksGameRepository gameRepository;
        private readonly StreaksPowerUpsGateway powerUpsGateway;
        private readonly StreaksFeatureCheckerGateway featureChecker;

        protected Guess()
        {
        }

        public Guess(StreaksGameRepository gameRepository, StreaksPowerUpsGateway powerUpsGateway, StreaksFeatureCheckerGateway featureChecker)
        {
            this.gameRepository = gameRepository;
            this.powerUpsGateway = powerUpsGateway;
            this.featureChecker = featureChecker;
        }

        public virtual GuessResult Execute(AnswerOrdinal guessOrdinal)
        {
            var game = gameRepository.Get();
            // The flag is read on every guess, so a change takes effect from the next answer.
            return game.Guess(guessOrdinal,powerUpsGateway,featureChecker.IsNewQuestionScreenEnabled());
        }
    }
}
