/*
 * One stage of a challenge: the streak required for it and its reward.
 */
namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public class Stage
    {
        public readonly int RequiredStreak;
        public readonly int Reward;

        public Stage(int requiredStreak, int reward)
        {
            RequiredStreak = requiredStreak;
            Reward = reward;    
        }
    }
}
