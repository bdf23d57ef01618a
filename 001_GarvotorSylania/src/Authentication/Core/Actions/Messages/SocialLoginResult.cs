/*
 * Backend answer to a Facebook login; LoginWithFacebook uses Id and Email for post-login and
 * IsNewUser to decide whether to grant the initial gold.
 */
namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class SocialLoginResult
	{
		public long Id { get; private set; }
		public string Email { get; private set; }
		public string Username { get; private set; }
		public bool IsNewUser { get; private set; }

		public SocialLoginResult(long id, string email, string username, bool isNewUser)
		{
			Id = id;
			Email = email;
			Username = username;
			IsNewUser = isNewUser;
		}
	}
}
