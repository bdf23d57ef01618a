/*
 * Fetches the lucky spin configuration and claims a prize over HTTP, both against the same path
 * built from the resolver's user base URL plus "/luckyspin". Each method takes the gateway's
 * response observable and maps it in two steps: first the body is deserialized into a Json.NET
 * response class, then that class is converted to a domain object. RethrowInvalidSession is
 * applied last to both chains.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Infraestructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.HTTP;
using Newtonsoft.Json.Linq;
using System;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Infraestructure
{
    public class HttpLuckySpinGateway : LuckySpinGateway
    {
        private const string LuckySpin = "/luckyspin";
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpLuckySpinGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        /// <summary>
        /// A GET on this path reads the configuration, and ClaimPrize sends a POST to the same
        /// path, so the HTTP verb alone selects the operation.
        /// </summary>
        public virtual IObservable<LuckySpinConfiguration> RetrieveConfiguration()
        {
            var url = resolver.UserBaseUrl() + LuckySpin;
            var request = httpGateway.Get(url);
            return request
                .Select(response => LuckySpinConfigurationResponse.Deserialize(response.Body))
                .Select(configResponse => configResponse.ToConfiguration())
                .RethrowInvalidSession();
        }

        public IObservable<LuckySpinClaim> ClaimPrize()
        {
            var url = resolver.UserBaseUrl() + LuckySpin;
            // The POST needs a body. This one-field JSON object is the only content sent with the
            // claim.
            var content = new JObject { {"dummy", true} };
            var request = httpGateway.Post(url, content);
            return request
                .Select(response => ClaimLuckySpinPrizeResponse.Deserialize(response.Body))
                .Select(configResponse => configResponse.ParseToDomain())
                .RethrowInvalidSession();
        }
    }
}
