/*
 * Identity returned by linking: player id, email and username, each set once in the constructor.
 */
namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class SocialLinkResult
	{
		public long Id { get; private set; }
		public string Email { get; private set; }
		public string Username { get; private set; }

		public SocialLinkResult(long id, string email, string username)
		{
			Id = id;
			Email = email;
			Username = username;
		}
	}
}
