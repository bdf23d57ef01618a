/*
 * Snapshot of a clan's online members: a count plus a list of member ids, which IsOnline searches
 * by exact string equality. The count and the list are stored separately, so an instance built
 * with the count-only constructor answers false from IsOnline for every id.
 */
using System.Collections.Generic;
using System.Linq;

namespace Almenix.Core.Domain.Clans
{
	public class MembersConnectionStatus
	{
		private readonly int online;
		private readonly List<MemberConnectionStatus> users;

		public MembersConnectionStatus(int online, List<MemberConnectionStatus> users)
		{
			this.online = online;
			this.users = users;
		}

		public MembersConnectionStatus(int online)
		{
			this.online = online;
			this.users = new List<MemberConnectionStatus>();
		}

		public int GetOnlineCount()
		{
			return online;
		}

		public bool IsOnline(string memberId)
		{
			return users.Any(userConnectionStatus => userConnectionStatus.GetUserId().Equals(memberId));
		}

		public override string ToString()
		{
			return $"membersConnectionStatus={string.Join(",", users.Select(u => u.GetUserId()).ToArray())}";
		}
	}
}
