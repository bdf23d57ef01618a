/*
 * Reports a player's new level to the teams backend. It posts a JSON body to the user score
 * endpoint with the app code, the player id, and the level as the score. Each response value is
 * mapped to Unit, so callers learn only that the post completed.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.HTTP;
using Garvotor.Sylania.Social.Core.Domain;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public class HttpSocialTeamsGateway : SocialTeamsGateway
    {
        private readonly string baseUrl;
        private readonly HttpGateway httpGateway;
        private readonly PlayerDetails playerDetails;

        public HttpSocialTeamsGateway(string baseUrl, HttpGateway httpGateway, PlayerDetails playerDetails)
        {
            this.baseUrl = baseUrl;
            this.httpGateway = httpGateway;
            this.playerDetails = playerDetails;
        }

        public IObservable<Unit> LevelUp(int newLevel)
        {
            // baseUrl is concatenated as it is, so it needs its trailing slash: "api/" gives
            // "api/user/score".
            var url = baseUrl + "user/score";

            // The id is read through Value, so the player must have one at this point.
            var requestBody = new LevelUpTeamUserRequest(SocialModuleConfiguration.AppCode, playerDetails.GetId().Value.ToString(), newLevel);
            return httpGateway.Post(url, requestBody).AsUnitObservable();
        }

        /// <summary>
        /// Serialized through the JsonProperty names on its private fields; location is "gx" unless
        /// another value is passed.
        /// </summary>
        private class LevelUpTeamUserRequest
        {
            [JsonProperty("appId")]
            private string appId;

            [JsonProperty("userId")]
            private string userId;

            [JsonProperty("score")]
            private int score;

            [JsonProperty("location")]
            private string location;

            public LevelUpTeamUserRequest(string appId, string userId, int score, string location = "gx")
            {
                this.appId = appId;
                this.userId = userId;
                this.score = score;
                this.location = location;
            }
        }
    }
}
