namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	/// <summary>
	/// Result of an e-mail login; instances come only from Success.
	/// </summary>
	public class LoginDetail
	{
		public long Id { get; private set; }
		public string Username { get; private set; }
		public bool IsNewUser { get; private set; }

		private LoginDetail(long id, string username, bool isNewUser)
		{
			this.Id = id;
			this.Username = username;
			this.IsNewUser = isNewUser;
		}

		/// <summary>
		/// isNewUser defaults to false, so callers must pass true for new accounts.
		/// </summary>
		public static LoginDetail Success(long id, string username, bool isNewUser = false)
		{
			return new LoginDetail(id, username, isNewUser);
		}
	}
}
