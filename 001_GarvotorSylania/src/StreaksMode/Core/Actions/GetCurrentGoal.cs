/*
 * Returns the goal of the game currently in the repository, read fresh on each call.
 */
namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class GetCurrentGoal
    {
        private readonly StreaksGameRepository gameRepository;

        protected GetCurrentGoal()
        {
        }
        
        public GetCurrentGoal(StreaksGameRepository gameRepository)
        {
            this.gameRepository = gameRepository;
        }

        public virtual int Execute()
        {
            return gameRepository.Get().Goal;
        }
    }
}
