/*
 * Implements UrlResolver over one base address fixed at construction: each method returns that
 * base with a constant path appended, so every gateway built from it talks to the same server.
 */
using Garvotor.Sylania.Shared.Core;

namespace Tests.Shell
{
    /// <summary>The API's addresses under one player's address (a local server's), for the gateways a test builds.</summary>
    internal sealed class FixedUrlResolver : UrlResolver
    {
        private readonly string userUrl;

        public FixedUrlResolver(string userUrl)
        {
            this.userUrl = userUrl;
        }

        public string BaseUrl => userUrl;
        public string UserBaseUrl() => userUrl;
        public string GameBaseUrl() => userUrl + "/games";
        /// <summary>
        /// For base B and id 42 this returns B + "/games/42"; the V3 and V4 overloads put their
        /// version segment before "/games" in the same way.
        /// </summary>
        public string GameBaseUrl(long gameId) => GameBaseUrl() + "/" + gameId;
        public string GameV3BaseUrl() => userUrl + "/v3/games";
        public string GameV4BaseUrl() => userUrl + "/v4/games";
        public string GameV3BaseUrl(long gameId) => GameV3BaseUrl() + "/" + gameId;
        public string GameV4BaseUrl(long gameId) => GameV4BaseUrl() + "/" + gameId;
    }
}
