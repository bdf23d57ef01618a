/*
 * Carries what CheckSocialAccount found: any email already linked to the Facebook account, plus
 * the Facebook id, token and full name needed for linking.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class SocialAccountLinkInfo
	{
		public SocialAccountLinkInfo(Maybe<string> socialAccountAlreadyLinkedToEmail, string socialId, string accessToken, string fullName)
		{
			this.SocialAccountAlreadyLinkedToEmail = socialAccountAlreadyLinkedToEmail;
			this.SocialId = socialId;
			this.AccessToken = accessToken;
			this.FullName = fullName;
		}

		public Maybe<string> SocialAccountAlreadyLinkedToEmail { get; private set; }
		public string SocialId { get; private set; }
		public string AccessToken { get; private set; }
		/// <summary>
		/// Unlike the other properties, FullName can be changed after construction.
		/// </summary>
		public string FullName { get; set; }
	}
}
