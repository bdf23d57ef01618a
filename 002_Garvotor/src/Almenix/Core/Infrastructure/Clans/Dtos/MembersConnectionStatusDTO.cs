/*
 * Serializable shapes for a clan's online count and the ids of its connected users.
 */
using System;

namespace Almenix.Core.Infrastructure.Clans.Dtos
{
	[Serializable]
	public class MembersConnectionStatusDTO
	{
		public int online;
		public UserConnectionStatusDTO[] users;
	}

	[Serializable]
	public class UserConnectionStatusDTO
	{
		public string userId;
	}
}
