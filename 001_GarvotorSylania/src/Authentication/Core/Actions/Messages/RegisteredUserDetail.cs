/*
 * Immutable id and username pair; both are set once in the constructor.
 */
namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class RegisteredUserDetail
	{
		public long Id { get; private set; }
		public string Username { get; private set; }

		public RegisteredUserDetail(long id, string username)
		{
			Id = id;
			Username = username;
		}
	}
}
