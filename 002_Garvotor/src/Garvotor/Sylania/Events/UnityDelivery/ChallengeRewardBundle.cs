/*
 * Holds a crown amount and writes it into a challenge reward modal through SetCrownsAmount when
 * applied.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Events.UnityDelivery
{
	public class ChallengeRewardBundle : ViewBundle<UnityShowdownChallengeRewardModal>
	{
		private readonly int amount;

		public ChallengeRewardBundle(int amount)
		{
			this.amount = amount;
		}

		public void Apply(UnityShowdownChallengeRewardModal view)
		{
			view.SetCrownsAmount(amount);
		}
	}
}
