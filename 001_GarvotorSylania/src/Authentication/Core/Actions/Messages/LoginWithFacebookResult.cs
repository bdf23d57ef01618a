/*
 * Result returned by LoginWithFacebook: Success or Cancelled, plus whether the backend created a
 * new account.
 */
namespace Garvotor.Sylania.Authentication.Core.Actions.Messages
{
	public class LoginWithFacebookResult
	{
		/// <summary>
		/// Leaves IsNewUser false; the cancelled path uses this constructor.
		/// </summary>
		public LoginWithFacebookResult(LoginWithFacebook.Result result)
		{
			this.Result = result;
		}

		public LoginWithFacebookResult(LoginWithFacebook.Result result, bool isNewUser)
		{
			this.Result = result;
			this.IsNewUser = isNewUser;
		}

		public LoginWithFacebook.Result Result { get; private set; }
		public bool IsNewUser { get; private set; }
	}
}
