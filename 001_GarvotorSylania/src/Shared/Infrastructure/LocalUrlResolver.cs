/*
 * Builds the backend URLs for the current player's resources by appending path segments to the
 * active API endpoint. Every call re-reads the endpoint and the player id, so an environment
 * change applies to the next URL built.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public class LocalUrlResolver : UrlResolver
    {
        private readonly ApiEnvironments apiEnvironments;
        private readonly PlayerDetails playerDetails;
        private const string SylaniaPath = "/sylania/";

        public LocalUrlResolver(ApiEnvironments apiEnvironments, PlayerDetails playerDetails)
        {
            this.apiEnvironments = apiEnvironments;
            this.playerDetails = playerDetails;
        }
        
        /// <summary>
        /// SylaniaPath ends with "/" and later paths start with "/", so the URL contains "//", e.g.
        /// ".../sylania//users/42".
        /// </summary>
        public string BaseUrl => apiEnvironments.EnvironmentEndpoint() + SylaniaPath;

        public string UserBaseUrl()
        {
            // With no player id, this OrElse overload throws the created exception instead of
            // returning a fallback, so every user and game URL requires a known player id.
            return BaseUrl + "/users/" + CurrentUserId().OrElse(() => new Exception("An user id is not defined."));
        }

        /// <summary>
        /// The unversioned, v3 and v4 builders differ only in the path segment after the user id.
        /// </summary>
        public string GameBaseUrl()
        {
            return UserBaseUrl() + "/games";
        }

        public string GameV3BaseUrl()
        {
            return UserBaseUrl() + "/v3/games";
        }

        public string GameV4BaseUrl()
        {
            return UserBaseUrl() + "/v4/games";
        }

        public string GameBaseUrl(long gameId)
        {
            return GameBaseUrl() + "/" + gameId;
        }

        public string GameV3BaseUrl(long gameId)
        {
            return GameV3BaseUrl() + "/" + gameId;
        }

        public string GameV4BaseUrl(long gameId)
        {
            // Example: with endpoint E, user 42 and game 7, this gives
            // E/sylania//users/42/v4/games/7.
            return GameV4BaseUrl() + "/" + gameId;
        }


        private Maybe<long> CurrentUserId()
        {
            return playerDetails.GetId();
        }
    }
}
