/*
 * Implements the settings gateway over HTTP: it reads the player's country and the remote toggles,
 * and writes account details and toggles. Every URL starts from the resolver's user base URL, with
 * "/settings" appended for the toggle calls. Each pipeline ends in RethrowInvalidSession, and
 * response bodies are parsed as JSON with Newtonsoft.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Infrastructure.Request;
using Garvotor.Sylania.PlayerSettings.Infrastructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.HTTP;
using Functional.Maybe;
using Newtonsoft.Json;
using UniRx;
using StandardTupleString = UniRx.Tuple<string, string>;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure
{
    public class HttpSettingsApiGateway : SettingsGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;
        /// <summary>
        /// The status for which SaveUserAccountSettings builds a Fail result from the response
        /// body.
        /// </summary>
        private const int BadRequestCode = 400;

        public HttpSettingsApiGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<string> GetCountry()
        {
            var fetchPlayerCountryUrl = resolver.UserBaseUrl();
            // The GET on the base URL returns the user JSON, and only its country field is
            // emitted.
            return httpGateway
                .Get(fetchPlayerCountryUrl)
                .Select(response => JsonConvert.DeserializeObject<UserResponse>(response.Body))
                .Select(user => user.Country)
                .RethrowInvalidSession();
        }

        public IObservable<SaveUserAccountSettingsResult> SaveUserAccountSettings(string userName, Maybe<string> password, string country)
        {
            var userSettingsUrl = resolver.UserBaseUrl();

            // A successful PUT emits Success without reading the response body.
            return httpGateway
                .Put(userSettingsUrl,  UserAccountSettingsRequest.Create(userName, password, country))
                .Select(_ => SaveUserAccountSettingsResult.Success())
                .CatchHttpError(BadRequestCode, httpError =>
                {
                    // The 400 body is parsed for its error code, and the Fail result carrying it
                    // is emitted as an ordinary value.
                    var errorResponse = SaveUserAccountSettingsErrorResponse.Deserialize(httpError.Body);
                    return Observable.Return(SaveUserAccountSettingsResult.Fail(errorResponse));
                })
                .RethrowInvalidSession();
        }

        public virtual IObservable<RemoteSettings> RetrieveRemoteSettings()
        {
            var settingsUrl = resolver.UserBaseUrl() + "/settings";

            // Keys missing from the JSON deserialize to false in the resulting RemoteSettings.
            return httpGateway
                .Get(settingsUrl)
                .Select(response => SettingsResponse.Deserialize(response.Body))
                .Select(settingsResponse => settingsResponse.ToRemoteSettings())
                .RethrowInvalidSession();
        }

        public IObservable<Unit> SaveSettings(RemoteSettings remoteSettings)
        {
            var settingsUrl = resolver.UserBaseUrl() + "/settings";
            // The POST response body is ignored; AsUnitObservable turns each response into Unit.
            return httpGateway
                .Post(settingsUrl, SettingsRequest.Create(remoteSettings))
                .AsUnitObservable()
                .RethrowInvalidSession();
        }
    }
}
