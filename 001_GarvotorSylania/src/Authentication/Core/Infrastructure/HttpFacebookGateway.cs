/*
 * Signs a player in through the Facebook SDK and fetches profile pictures over HTTP. LogIn hands
 * back a Subject straight away and initialises the SDK first when needed. It then chains the login
 * dialog, a Graph call for name and email, and FacebookLoginResult.From, pushing one result or an
 * error into that Subject. A cancelled or failed login is reported as a cancelled result, not as
 * an error. From reads the SDK's current access token, so it must only run after a successful
 * login.
 */
using System;
using System.Collections.Generic;
using Garvotor.HTTP;
using Garvotor.Sylania.Authentication.Core.Domain;
using Facebook.Unity;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Authentication.Core.Infrastructure
{
    public class HttpFacebookGateway : FacebookGateway
    {
        /// <summary>
        /// Used only by the HTTP request in GetProfilePicture; the FB calls here take no timeout.
        /// </summary>
        private const int REQUEST_TIMEOUT = 30;
        private readonly List<string> loginPermissions;

        public HttpFacebookGateway()
        {
            // Read permissions asked for at login; the Graph call later requests only name and
            // email.
            loginPermissions = new List<string> { "email", "user_friends", "public_profile" };
        }

        public IObservable<FacebookLoginResult> LogIn()
        {
            var emitter = new Subject<FacebookLoginResult>();

            if (FB.IsInitialized)
            {
                DoLogInUsingFacebook(emitter);
            }
            else
            {
                InitDelegate initializeCallback = () => DoLogInUsingFacebook(emitter);
                // Login waits until initialisation completes, and the hide-Unity callback does
                // nothing.
                FB.Init(initializeCallback, _ => { }, null);
            }

            return emitter;
        }

        public IObservable<Texture> GetProfilePicture(string facebookId)
        {
            var serviceEndpoint = $"https://graph.facebook.com/{facebookId}/picture?width=250&height=250";
            return HttpBuilder.Get(serviceEndpoint).Send(REQUEST_TIMEOUT).Select(GetTexture);
        }

        private void DoLogInUsingFacebook(IObserver<FacebookLoginResult> emitter)
        {
            FB.LogInWithReadPermissions(loginPermissions, result => { RetrieveUserDetails(result, emitter); });
        }

        private void RetrieveUserDetails(ILoginResult loginResult, IObserver<FacebookLoginResult> emitter)
        {
            // Both a user cancel and an SDK error end the stream with a cancelled result, so
            // subscribers never get OnError from this branch.
            if (IsInvalid(loginResult))
            {
                emitter.OnNext(FacebookLoginResult.CreateCancelled());
                emitter.OnCompleted();
            }
            else
            {
                // Only reached after a successful login, when the SDK holds the current access
                // token that From then reads.
                FB.API("me?fields=name,email", Facebook.Unity.HttpMethod.GET, result => EmitUserDetails(result, emitter));
            }
        }

        private bool IsInvalid(ILoginResult loginResult)
        {
            return loginResult.Cancelled || !string.IsNullOrEmpty(loginResult.Error);
        }

        private void EmitUserDetails(IGraphResult result, IObserver<FacebookLoginResult> emitter)
        {
            FacebookLoginResult loginResult;
            try
            {
                // A missing "name" key or a failed cast throws here and is routed to OnError, so
                // the exception reaches subscribers instead of leaving the SDK callback.
                loginResult = FacebookLoginResult.From(result);
            }
            catch (Exception e)
            {
                emitter.OnError(e);
                return;
            }
            emitter.OnNext(loginResult);
            emitter.OnCompleted();
        }

        private Texture GetTexture(HttpResponse httpResponse)
        {
            // The 2x2 size is only a starting point, because LoadImage replaces the size and
            // contents with the decoded image.
            var texture = new Texture2D(2, 2);
            texture.LoadImage(httpResponse.RawBody);
            return texture;
        }
    }

    public class FacebookLoginResult
    {
        public readonly string accessToken;
        public readonly string userId;
        public readonly Maybe<string> email;
        public readonly string language;
        public readonly string fullName;
        /// <summary>
        /// True only for the instance from CreateCancelled, whose other fields stay at their
        /// defaults, so check it before reading them.
        /// </summary>
        public readonly bool cancelled;

        public FacebookLoginResult(string accessToken, string userId, Maybe<string> email, string language,
            string fullName)
        {
            this.accessToken = accessToken;
            this.userId = userId;
            this.email = email;
            this.language = language;
            this.fullName = fullName;
            cancelled = false;
        }

        private FacebookLoginResult()
        {
            cancelled = true;
        }

        public static FacebookLoginResult From(IGraphResult result)
        {
            var accessToken = AccessToken.CurrentAccessToken.TokenString;
            var userId = AccessToken.CurrentAccessToken.UserId;
            var email = Maybe<string>.Nothing;
            // If the key is absent, email stays Nothing; "name" below, by contrast, is read
            // without a check.
            if (result.ResultDictionary.ContainsKey("email"))
            {
                email = MaybeConvertions.ToMaybe<string>(
                    (string) result.ResultDictionary["email"]);
            }
            var language = PreciseLocale.GetLanguageID();
            var fullName = (string) result.ResultDictionary["name"];

            return new FacebookLoginResult(accessToken, userId, email, language, fullName);
        }

        public static FacebookLoginResult CreateCancelled()
        {
            return new FacebookLoginResult();
        }
    }
}
