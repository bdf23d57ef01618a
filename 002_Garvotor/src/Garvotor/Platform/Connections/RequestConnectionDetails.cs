/*
 * Posts the account's id and access key as JSON to the connections URL and turns the JSON answer
 * into ConnectionDetails. The credentials are fixed when the object is built, and each Execute
 * call makes a new request with them.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Platform.Connections
{
    /// <summary>
    /// Asks the connections service, with the account's access key, for the details of a new connection.
    /// </summary>
    public class RequestConnectionDetails
    {
        private readonly string connectionsUrl;
        private readonly Dictionary<string, string> credentials;

        public RequestConnectionDetails(string connectionsUrl, string accountId, string accesskeyId, string accesskeySecret)
        {
            this.connectionsUrl = connectionsUrl;
            // Built once here; its three keys become the field names of the JSON object that every
            // Execute sends.
            credentials = new Dictionary<string, string>
            {
                { "accountId", accountId },
                { "accesskeyId", accesskeyId },
                { "accesskeySecret", accesskeySecret }
            };
        }

        public IObservable<ConnectionDetails> Execute()
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(credentials));
            var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
            // The observable emits the answer's body deserialized as ConnectionDetails; the POST
            // is sent only when it is subscribed.
            return ObservableWWW.Post(connectionsUrl, body, headers)
                .Select(JsonConvert.DeserializeObject<ConnectionDetails>);
        }
    }
}
