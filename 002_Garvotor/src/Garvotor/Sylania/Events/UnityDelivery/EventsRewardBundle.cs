/*
 * Holds a gold amount and passes it to the events reward modal's SetGoldAmount when applied.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.Events.UnityDelivery
{
	public class EventsRewardBundle : ViewBundle<UnityEventsRewardModal>
	{
		private readonly int amount;

		public EventsRewardBundle(int amount)
		{
			this.amount = amount;
		}

		public void Apply(UnityEventsRewardModal view)
		{
			view.SetGoldAmount(amount);
		}
	}
}
