/*
 * Sends one POST with the new-user flag to the user service and turns the response body into an
 * ABTestingUser. The tag is stored in PlayerDetails as a side step before the subscriber sees the
 * result. An error from the request or from reading the body is counted in metrics on its way
 * down. PostulateExistingUser is the same call with the flag false.
 */
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Garvotor.Sylania.ABTesting.Core.Infrastructure.Response;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.ABTesting.Core.Infrastructure
{
    /// <summary>
    /// Postulates the player to the server's A/B tests and keeps the tag it assigns in the player's
    /// details. A failed request is reported to metrics and still reaches the subscriber.
    /// </summary>
    public class HttpABTestingGateway : ABTestingGateway
    {
        private readonly HttpGateway httpGateway;
        private readonly UrlResolver urlResolver;
        private readonly PlayerDetails playerDetails;
        private readonly Metrics metrics;

        public HttpABTestingGateway(HttpGateway httpGateway, UrlResolver urlResolver, PlayerDetails playerDetails,
            Metrics metrics)
        {
            this.httpGateway = httpGateway;
            this.urlResolver = urlResolver;
            this.playerDetails = playerDetails;
            this.metrics = metrics;
        }

        public IObservable<ABTestingUser> PostulateUser(bool isNewUser)
        {
            // The URL is the user base URL plus "/ab-testing/postulation". DoOnError comes after
            // Select and Do, so a body that fails to deserialize also reaches the metric. Do
            // passes the Maybe tag to SetABTestingTag whether or not it holds a value, then hands
            // the same user on. DoOnError only observes the error, and the subscriber still gets
            // it.
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/ab-testing/postulation", new PostulationRequest(isNewUser))
                .Select(response => PostulatedUserResponse.Deserialize(response.Body))
                .Do(user => playerDetails.SetABTestingTag(user.Tag))
                .DoOnError(_ => metrics.FailureToRetrieveTheAbTestingTagError());
        }

        public IObservable<ABTestingUser> PostulateExistingUser()
        {
            return PostulateUser(false);
        }

        private class PostulationRequest
        {
            /// <summary>
            /// The body is serialized with this JSON name, so an existing player sends
            /// {"is_new_user":false}.
            /// </summary>
            [JsonProperty("is_new_user")]
            public readonly bool IsNewUser;

            public PostulationRequest(bool isNewUser)
            {
                IsNewUser = isNewUser;
            }
        }
    }
}
