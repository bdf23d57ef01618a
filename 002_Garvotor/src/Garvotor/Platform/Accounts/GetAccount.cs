using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Platform.Accounts
{
    /// <summary>
    /// Asks the accounts service for a new account (an empty POST answered with the account as JSON).
    /// </summary>
    public class GetAccount
    {
        public IObservable<Account> Execute(string accountsUrl)
        {
            return ObservableWWW.Post(accountsUrl, Encoding.UTF8.GetBytes("{}"), new Dictionary<string, string> { { "Content-Type", "application/json" } })
                .Select(JsonConvert.DeserializeObject<Account>);
        }
    }
}
