/*
 * Holds one clan member's display data. Create maps a domain Member with online status unknown,
 * while LoggedUser builds an entry for the current user marked online with zero scores. IsOnline
 * is the only property that can change after construction.
 */
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;

namespace Almenix.Presentation.Clans.MyClan
{
	public class MemberViewModel
	{
		public MemberViewModel(string id, string name, Role role, Maybe<bool> isOnline, long primaryScore, long secondaryScore)
		{
			Id = id;
			Name = name;
			Role = role;
			IsOnline = isOnline;
			PrimaryScore = primaryScore;
			SecondaryScore = secondaryScore;
		}

		public string Id { get; private set; }
		public string Name { get; private set; }
		public Role Role { get; private set; }
		public long PrimaryScore { get; private set; }
		public long SecondaryScore { get; private set; }
		public Maybe<bool> IsOnline { get; set; }

		public static MemberViewModel Create(Member member)
		{
			return new MemberViewModel(member.Id, member.Name, member.Role, Maybe<bool>.Nothing, member.Score, member.SecondaryScore);
		}

		public bool IsLeader()
		{
			// Only the Leader role counts as leader.
			return Role.Leader.Equals(Role);
		}
		
		public bool IsLoggedUser()
		{
			// Compares against the stored logged user id, so a member with a null Id gives false.
			return UserConfigurations.LoggedUserId.Equals(Id);
		}

		public static MemberViewModel LoggedUser(Role role)
		{
			return new MemberViewModel(UserConfigurations.LoggedUserId, UserConfigurations.LoggedUsername, role, true.ToMaybe(), 0, 0);
		}
	}
}
