/*
 * Returns the streak of the game that the repository currently holds.
 */
namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class GetCurrentStreak
    {
        readonly StreaksGameRepository repository;

        /// <summary>
        /// This constructor leaves repository null, so a subclass using it must override Execute.
        /// </summary>
        protected GetCurrentStreak()
        {
        }

        public GetCurrentStreak(StreaksGameRepository gameRepository)
        {
            repository = gameRepository;
        }

        public virtual int Execute()
        {
            return repository.Get().Streak;
        }
    }
}
