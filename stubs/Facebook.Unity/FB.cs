// Stands in for the Facebook SDK for Unity (Facebook.Unity): FB.Init, FB.LogInWithReadPermissions and
// FB.API. No Facebook account can be reached here: a log-in gives an access token and a user id made
// from this run, never a real account's, and the Graph answers with what that log-in holds. Callbacks
// come on the next frame of the engine stand-in, as the SDK's answers come later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public static class FB
    {
        private static readonly string RunId = Guid.NewGuid().ToString("N");

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            FrameLoop.Post(() =>
            {
                IsInitialized = true;
                if (onInitComplete != null)
                {
                    onInitComplete();
                }
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("FB.Init has not been called or has not finished");
            }
            FrameLoop.Post(() =>
            {
                // The user id is the run's own number: digits like a Facebook id, the same for every log-in of the run.
                var userId = (Math.Abs((long)RunId.GetHashCode()) + 100000000000000L).ToString();
                AccessToken.CurrentAccessToken = new AccessToken("standin-" + RunId + "-" + Guid.NewGuid().ToString("N"), userId);
                callback(new LoginResult(AccessToken.CurrentAccessToken));
            });
        }

        /// <summary>Answers "me" queries from the current log-in: its id, and a name made from it.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            FrameLoop.Post(() => callback(GraphResult.For(query, AccessToken.CurrentAccessToken)));
        }
    }
}
