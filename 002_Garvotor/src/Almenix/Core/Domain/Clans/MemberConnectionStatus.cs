/*
 * Wraps one member's user id, which MembersConnectionStatus.IsOnline matches against.
 */
namespace Almenix.Core.Domain.Clans
{
	public class MemberConnectionStatus
	{
		private readonly string userId;

		public MemberConnectionStatus(string userId)
		{
			this.userId = userId;
		}

		public string GetUserId()
		{
			return userId;
		}
	}
}
