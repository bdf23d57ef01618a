namespace Garvotor.Platform.Accounts
{
    /// <summary>
    /// The account the accounts service gives out: its id and the access key that asks for connections.
    /// </summary>
    public class Account
    {
        public string accountId;
        public string accesskeyId;
        public string accesskeySecret;
    }
}
