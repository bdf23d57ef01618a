/*
 * Fetches the current challenge from the streaks gateway and returns that observable unchanged;
 * nothing is stored.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Garvotor.Sylania.StreaksMode.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Core.Actions
{
    public class GetChallenge
    {
        private readonly StreaksModeGateway streaksModeGateway;

        /// <summary>
        /// Leaves streaksModeGateway null, so Execute must be overridden on instances built this
        /// way.
        /// </summary>
        protected GetChallenge()
        {
        }

        public GetChallenge(StreaksModeGateway streaksModeGateway)
        {
            this.streaksModeGateway = streaksModeGateway;
        }

        public virtual IObservable<Challenge> Execute()
        {
            return streaksModeGateway.GetChallenge();

        }
    }
}
