/*
 * Stands in for the HTTP layer the gateways call. Answer registers a body for a url ending, and
 * every verb records "VERB url" in Requests and replies 200 with the matching body. LocalUrls
 * gives the gateways fixed loopback urls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Garvotor.HTTP;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Tests.Events
{
    /// <summary>
    /// The game server as the gateways see it: each url (by its ending) answers a fixed body; requests are recorded.
    /// </summary>
    public class ServerStub : HttpGateway
    {
        /// <summary>
        /// Keyed by url ending, not by full url or verb.
        /// </summary>
        private readonly Dictionary<string, string> bodies = new Dictionary<string, string>();
        public readonly List<string> Requests = new List<string>();

        public ServerStub Answer(string urlEnding, string body)
        {
            bodies[urlEnding] = body;
            return this;
        }

        /// <summary>
        /// Query parameters are ignored, and Post and Put ignore their request objects as well.
        /// </summary>
        public IObservable<HttpResponse> Get(string url, params UniRx.Tuple<string, string>[] parameters)
        {
            return Respond("GET " + url);
        }

        public IObservable<HttpResponse> Post<T>(string url, T request)
        {
            return Respond("POST " + url);
        }

        public IObservable<HttpResponse> Post(string url)
        {
            return Respond("POST " + url);
        }

        public IObservable<HttpResponse> Delete(string url)
        {
            return Respond("DELETE " + url);
        }

        public IObservable<HttpResponse> Put<T>(string url, T request)
        {
            return Respond("PUT " + url);
        }

        /// <summary>
        /// Relogin is not needed, so the service is dropped.
        /// </summary>
        public void SetReloginService(Garvotor.Sylania.Shared.Infrastructure.ReloginService reloginService)
        {
        }

        private IObservable<HttpResponse> Respond(string request)
        {
            Requests.Add(request);
            var body = bodies.First(pair => request.EndsWith(pair.Key)).Value;
            // Observable.Return emits during Subscribe, so callers can read results right after
            // subscribing.
            return Observable.Return(new HttpResponse(200, Encoding.UTF8.GetBytes(body), null));
        }
    }

    /// <summary>
    /// The user url is fixed to user 1, and game urls append the game id, for example
    /// .../v4/games/42.
    /// </summary>
    public class LocalUrls : UrlResolver
    {
        public string BaseUrl => "http://127.0.0.1:8080";
        public string UserBaseUrl() => BaseUrl + "/users/1";
        public string GameBaseUrl() => BaseUrl + "/games";
        public string GameBaseUrl(long gameId) => GameBaseUrl() + "/" + gameId;
        public string GameV3BaseUrl() => BaseUrl + "/v3/games";
        public string GameV4BaseUrl() => BaseUrl + "/v4/games";
        public string GameV3BaseUrl(long gameId) => GameV3BaseUrl() + "/" + gameId;
        public string GameV4BaseUrl(long gameId) => GameV4BaseUrl() + "/" + gameId;
    }
}
