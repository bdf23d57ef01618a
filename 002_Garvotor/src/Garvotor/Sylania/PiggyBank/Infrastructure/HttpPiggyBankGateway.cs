/*
 * Fetches the current piggy bank state from the user's base URL and maps the JSON body to a
 * PiggyBankState.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Infrastructure
{
    internal class HttpPiggyBankGateway : PiggyBankGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        
        public HttpPiggyBankGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }
        
        public IObservable<PiggyBankState> RetrieveState()
        {
            var url = resolver.UserBaseUrl() + "/piggy-bank";
            // Each response body goes through PiggyBankStateResponse and ToModel.
            // RethrowInvalidSession wraps the whole chain, so errors from the request or from
            // deserialization also pass through it.
            return httpGateway.Get(url)
                .Select(response => PiggyBankStateResponse.Deserialize(response.Body).ToModel())
                .RethrowInvalidSession();
        }
    }
}
