/*
 * Fetches and collects quests through the HTTP gateway. Both calls turn the response body into the
 * player's current quests through QuestsResponse, so a collect answers with the quests as its
 * response lists them.
 */
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    /// <summary>
    /// The player's current quests and their collection over HTTP, under the user base URL.
    /// </summary>
    public class HttpQuestsGateway : QuestsGateway
    {
        private readonly UrlResolver urlResolver;
        private readonly HttpGateway httpGateway;

        public HttpQuestsGateway(UrlResolver urlResolver, HttpGateway httpGateway)
        {
            this.urlResolver = urlResolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Maybe<CurrentQuests>> GetQuests()
        {
            return httpGateway.Get(urlResolver.UserBaseUrl() + "/quests")
                .Select(response => QuestsResponse.Deserialize(response.Body).ToCurrentQuests());
        }

        public IObservable<Maybe<CurrentQuests>> CollectQuest(long questId)
        {
            // The id goes into the path: quest 42 posts to the user base URL plus
            // "/quests/42/collect".
            return httpGateway.Post(urlResolver.UserBaseUrl() + "/quests/" + questId + "/collect")
                .Select(response => QuestsResponse.Deserialize(response.Body).ToCurrentQuests());
        }
    }
}
