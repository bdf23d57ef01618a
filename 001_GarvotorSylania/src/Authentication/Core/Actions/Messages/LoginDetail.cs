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
		public bool HasPassword { get; private set; }

		private LoginDetail(long id, string username, bool isNewUser, bool hasPassword)
		{
			this.Id = id;
			this.Username = username;
			this.IsNewUser = isNewUser;
			this.HasPassword = hasPassword;
		}

		/// <summary>
		/// isNewUser and hasPassword default to false, so callers must pass true for new accounts and
		/// for accounts with a password.
		/// </summary>
		public static LoginDetail Success(long id, string username, bool isNewUser = false, bool hasPassword = false)
		{
			return new LoginDetail(id, username, isNewUser, hasPassword);
		}
	}
}
