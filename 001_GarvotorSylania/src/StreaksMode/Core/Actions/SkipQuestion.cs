/*
 * Skips the current question of the stored game. The game makes the change itself, so nothing is
 * written back to the repository here.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class SkipQuestion
    {
        private readonly StreaksGameRepository gameRepository;

        protected SkipQuestion()
        {
        }

        public SkipQuestion(StreaksGameRepository gameRepository)
        {
            this.gameRepository = gameRepository;
        }

        public virtual void Execute()
        {
            var game = gameRepository.Get();
            game.SkipQuestion();
        }
    }
}
