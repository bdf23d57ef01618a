/*
 * Builds a ClanAnalyticsEvent under a fixed event name. Its two properties are the connected-user
 * count and the clan id.
 */
using Almenix.Core.Domain.Clans.Events;

namespace Almenix.Core.Domain.MatchRequests.Analytics
{
	public class ConversionMatchRequestAnalyticsEvent
	{
		private const string EventName = "con_battle_request";

		public static ClanAnalyticsEvent Create(int connectedUsers, string clanId)
		{
			var analyticsEvent = new ClanAnalyticsEvent {Name = EventName};
			analyticsEvent.AddProperty("connected_users", connectedUsers);
			analyticsEvent.AddProperty("clan_id", clanId);
			return analyticsEvent;
		}
	}
}
