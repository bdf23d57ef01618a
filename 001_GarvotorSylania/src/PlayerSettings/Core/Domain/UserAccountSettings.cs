/*
 * Immutable account details (user name, email and country), all fixed when the object is
 * constructed.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain
{
	public class UserAccountSettings
	{
		public string Username { get; private set; }
		public string Email { get; private set; }
        public string Country { get; private set; }

		public UserAccountSettings(string username, string email, string country)
		{
			Username = username;
			Email = email;
		    Country = country;
		}
	}
}
