/*
 * Extension methods that carry a cookie-based session across HTTP calls. AddAuthenticationHeaders
 * puts a pipe-joined device description in an Eter-Agent header and, when a session is stored,
 * sends it as the Cookie header. SaveSession taps responses and stores the first part of any
 * Set-Cookie header, so a response must pass through SaveSession before later requests can carry
 * the session.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core;
using Garvotor.HTTP;
using Functional.Maybe;
using UnityEngine;
using UniRx;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public static class HttpApiSession
    {
        private const string eterAgentHeaderName = "Eter-Agent";
        private const string setCookieHeaderName = "Set-Cookie";
        private const string SessionHeaderName = "Cookie";
        private const string EterAgentVersion = "1";
        private const string IsTablet = "0";
        private const string IsPaid = "0";
        private const string AppLanguage = "es-AR";
        private const string OsLanguage = "es-AR";
        private const string OsCountry = "AR";

        public static HttpBuilder AddAuthenticationHeaders(this HttpBuilder httpBuilder, SessionStore sessionStore)
        {
            string value;

            var appVersion = Application.version;
            var isWifiConnected = IsWifiConnected() ? "1" : "0";
            var deviceOs = IsIphone() ? "iOS-AppStr" : "And-And";
            var deviceModel = SystemInfo.deviceModel;
            var deviceOsVersion = SystemInfo.operatingSystem;

            // Order matters because fields are positional; for example, on an iPhone over Wi-Fi
            // the value reads "1|iOS-AppStr|model|0|os version|0|app version|es-AR|es-AR|AR|1".
            var eterAgentParams = new List<string> {EterAgentVersion, deviceOs, deviceModel, IsTablet, deviceOsVersion,
                IsPaid, appVersion, AppLanguage, OsLanguage, OsCountry, isWifiConnected};

            value = string.Join("|", eterAgentParams.ToArray());
            // Any existing entry is removed first, so the header holds only the freshly built
            // value when the builder is reused.
            httpBuilder.HeadersParams.Remove(eterAgentHeaderName);
            httpBuilder.AddHeader(eterAgentHeaderName, value);

            // Without a stored session the Cookie header is left as it was.
            if (sessionStore.HasSession())
            {
                httpBuilder.HeadersParams.Remove(SessionHeaderName);
                httpBuilder.AddHeader(SessionHeaderName, sessionStore.GetSession());
            }
            return httpBuilder;
        }

        public static IObservable<HttpResponse> SaveSession(this IObservable<HttpResponse> futureResponse, SessionStore sessionStore)
        {
            return futureResponse.Do((response) =>
            {
                // Keeps only the text before the first semicolon, the cookie's name=value pair, so
                // "sid=abc; Path=/" is stored as "sid=abc"; with no Set-Cookie header nothing is
                // saved.
                response.ResponseHeaders.ToMap().Get(setCookieHeaderName)
                    .Select(value => value.Split(';')[0])
                    .Do(sessionStore.SaveSession);
            });
        }

        private static bool IsIphone()
        {
            // Any other platform, including the editor, is reported as "And-And".
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        private static bool IsWifiConnected()
        {
            // Only local-area-network reachability counts as Wi-Fi; carrier data gives "0".
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
