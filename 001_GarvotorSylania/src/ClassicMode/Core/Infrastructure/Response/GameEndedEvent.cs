/*
 * Carries the number of crowns awarded when a game ends.
 */
namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class GameEndedEvent
    {

        public int crownsReward;

        public GameEndedEvent(int crownsReward)
        {
            this.crownsReward = crownsReward;
        }
    }
}
