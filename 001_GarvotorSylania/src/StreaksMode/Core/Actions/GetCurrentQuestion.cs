/*
 * Reads the stored game and returns its current question as a Maybe, so callers must handle the
 * case where there is none.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class GetCurrentQuestion
    {
        private readonly StreaksGameRepository gameRepository;

        protected GetCurrentQuestion()
        {
        }

        public GetCurrentQuestion(StreaksGameRepository gameRepository)
        {
            this.gameRepository = gameRepository;
        }

        public virtual Maybe<Question> Execute()
        {
            var game = gameRepository.Get();
            return game.CurrentQuestion();
        }
    }
}
