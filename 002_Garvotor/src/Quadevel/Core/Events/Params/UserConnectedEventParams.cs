/*
 * Event payload saying whether a user is connected, held as the text "Yes" or "No" and shown by
 * ToString inside a bracketed label.
 */
namespace Quadevel.Core.Events.Params
{
	public class UserConnectedEventParams
	{
		const string YES = "Yes";
		const string NO = "No";

		readonly string connected;

		/// <summary>
		/// Private, so the two static factories are the only way to build one, and connected always
		/// holds one of the two constants.
		/// </summary>
		UserConnectedEventParams (string connected)
		{
			this.connected = connected;
		}

		public static UserConnectedEventParams GetUserIsConnectedParam ()
		{
			return new UserConnectedEventParams (YES);
		}

		public static UserConnectedEventParams GetUserIsNotConnectedParam ()
		{
			return new UserConnectedEventParams (NO);
		}

        public string GetConnectedProperty ()
		{
			return connected;
		}

		public override string ToString ()
		{
			return string.Format ("[UserConnectedEventParams connected='{0}']", connected);
		}

	}
}
