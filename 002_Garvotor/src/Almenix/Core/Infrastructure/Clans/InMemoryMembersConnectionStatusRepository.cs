/*
 * Keeps the latest connection snapshot for each clan id in a dictionary held only in memory. Put
 * replaces any earlier entry for the same id. Get returns Nothing for an id that was never put,
 * rather than throwing.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;

namespace Almenix.Core.Infrastructure.Clans
{
	public class InMemoryMembersConnectionStatusRepository : MembersConnectionStatusRepository
	{
		private readonly Dictionary<string, MembersConnectionStatus> membersConnectionStatusByClanId =
			new Dictionary<string, MembersConnectionStatus>();

		public void Put(string clanId, MembersConnectionStatus membersConnectionStatus)
		{
			membersConnectionStatusByClanId[clanId] = membersConnectionStatus;
		}

		public Maybe<MembersConnectionStatus> Get(string clanId)
		{
			return membersConnectionStatusByClanId.TryGetValue(clanId, out var membersConnectionStatus)
				? membersConnectionStatus.ToMaybe()
				: Maybe<MembersConnectionStatus>.Nothing;
		}
	}
}
