/*
 * Sends claim requests for item-request contributions to an HTTP service and returns how many
 * items were claimed. Both public claim methods append their own path to the injected endpoint and
 * hand off to the shared Post helper. Post serializes a DTO to JSON and sends it with the
 * REQUEST_TIMEOUT value. It then maps the response body to the claimed count, falling back to 0
 * when the service reports no success.
 */
using System.Collections.Generic;
using static Garvotor.Sylania.Shared.Infrastructure.ApiEnvironments;
using Garvotor.HTTP;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.ItemRequest.Core.Infrastructure
{
    internal class HttpItemRequestGateway : ItemRequestGateway
    {
        private const int REQUEST_TIMEOUT = 30;

        private readonly string endpoint;

        public HttpItemRequestGateway(string endpoint)
        {
            this.endpoint = endpoint;
        }

        public IObservable<int> ClaimReceivedLives(string userId, List<string> contributionIds, string itemRequestId,
            string itemId)
        {
            var url = endpoint + "/item-request/contribution/claim";
            return Post(userId, contributionIds, itemRequestId, itemId, url);
        }

        public IObservable<int> ClaimContributorReward(string userId, List<string> contributionIds,
            string itemRequestId,
            string itemId)
        {
            var url = endpoint + "/item-request/contribution/reward/claim";
            return Post(userId, contributionIds, itemRequestId, itemId, url);
        }

        private static IObservable<int> Post(string userId, List<string> contributionIds, string itemRequestId,
            string itemId,
            string url)
        {
            // The DTO factory takes itemId before itemRequestId, unlike the parameter order of
            // Post itself, so keep the arguments in this order.
            var body = JsonUtility.ToJson(
                ClaimItemRequestContributionAttemptDto.From(userId, itemId, itemRequestId, contributionIds));
            var requestBuilder = HttpBuilder.Post(url, body)
                .AddHeader("Content-Type", "application/json");

            Debug.Log("Claim request " + body + " url=" + url);
            // A result whose success flag is false is filtered out, and DefaultIfEmpty then emits
            // 0, so a completed request always yields exactly one count. A transport error or a
            // JSON parse exception inside Select still reaches subscribers as OnError.
            return requestBuilder.Send(REQUEST_TIMEOUT)
                .Do(result => { Debug.Log("Claim request result=" + result); })
                .Select(response => JsonUtility.FromJson<ClaimItemRequestContributionResultDto>(response.Body))
                .Where(resultDto => resultDto.success)
                .Select(resultDto => resultDto.content.claimed)
                .DefaultIfEmpty(0);
        }
    }
}
