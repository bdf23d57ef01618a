/*
 * Sends the game's HTTP requests: each public method hands Send a factory that builds the request,
 * and Send wraps it so nothing goes out until subscribed. SendOnce adds the session headers from
 * the SessionStore at subscription and passes the reply through SaveSession. When
 * SetReloginService has been called, a 403 triggers one RefreshToken and then one more SendOnce
 * built by the same factory.
 */
using System;
using System.Linq;
using Functional.Maybe;
using Garvotor.HTTP;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Newtonsoft.Json;
using UniRx;
using UnityEngine.Networking;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    /// <summary>
    /// The game's HTTP transport: each call builds one request (JSON body, session headers), sends
    /// it through UnityWebRequest when subscribed and keeps the session cookie the server answers
    /// with. When a relogin service is set, a request refused with 403 refreshes the session once
    /// and is sent again.
    /// </summary>
    public class UnityHttpGateway : HttpGateway
    {
        private const int RequestTimeoutSeconds = 30;
        private const long InvalidSessionCode = 403;
        private const string JsonContentType = "application/json";

        private readonly SessionStore sessionStore;
        private Maybe<ReloginService> reloginService;

        public UnityHttpGateway(SessionStore sessionStore)
        {
            this.sessionStore = sessionStore;
        }

        public IObservable<HttpResponse> Get(string url, params Tuple<string, string>[] parameters)
        {
            // Parameters are appended after a "?": ("page","2") and ("size","10") give url +
            // "?page=2&size=10".
            return Send(() => HttpBuilder.Get(url + QueryString(parameters)));
        }

        public IObservable<HttpResponse> Post<T>(string url, T request)
        {
            return Send(() => HttpBuilder.Post(url, JsonConvert.SerializeObject(request))
                .AddHeader("Content-Type", JsonContentType));
        }

        public IObservable<HttpResponse> Post(string url)
        {
            // Sends an empty body and, unlike the other Post, no Content-Type header.
            return Send(() => HttpBuilder.Post(url, string.Empty));
        }

        public IObservable<HttpResponse> Delete(string url)
        {
            return Send(() => HttpBuilder.Delete(url));
        }

        public IObservable<HttpResponse> Put<T>(string url, T request)
        {
            return Send(() => HttpBuilder.Put(url, JsonConvert.SerializeObject(request))
                .AddHeader("Content-Type", JsonContentType));
        }

        public void SetReloginService(ReloginService reloginService)
        {
            // Only affects Send calls made after it; an observable already returned keeps the
            // choice made when it was built.
            this.reloginService = reloginService.ToMaybe();
        }

        private IObservable<HttpResponse> Send(Func<HttpBuilder> createRequest)
        {
            var once = SendOnce(createRequest);
            if (!reloginService.HasValue)
            {
                return once;
            }

            var relogin = reloginService.Value;
            // Only the first attempt is guarded: a 403 on the retry, or an error from
            // RefreshToken, reaches the subscriber. The factory builds a new request for the retry
            // instead of reusing the first one.
            return once.CatchHttpError(InvalidSessionCode,
                _ => relogin.RefreshToken().SelectMany(__ => SendOnce(createRequest)));
        }

        private IObservable<HttpResponse> SendOnce(Func<HttpBuilder> createRequest)
        {
            // Built on subscription, so the session header read is the one stored at that moment.
            return Observable.Defer(() => createRequest()
                    .AddAuthenticationHeaders(sessionStore)
                    .Send(RequestTimeoutSeconds))
                .SaveSession(sessionStore);
        }

        private static string QueryString(Tuple<string, string>[] parameters)
        {
            // No parameters, or a null array, leave the url unchanged.
            if (parameters == null || parameters.Length == 0)
            {
                return string.Empty;
            }

            // Each name and value is escaped separately, so an "&" or "=" inside them cannot split
            // a pair.
            return "?" + string.Join("&", parameters
                .Select(parameter => UnityWebRequest.EscapeURL(parameter.Item1) + "=" +
                                     UnityWebRequest.EscapeURL(parameter.Item2))
                .ToArray());
        }
    }
}
