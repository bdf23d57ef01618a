/*
 * Fetches the settings with a GET on the user's base URL plus "/app-settings" and maps the reply
 * body to domain settings.
 */
using Garvotor.Sylania.AppSettings.Core.Infrastructure.Response;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.AppSettings.Core.Infrastructure
{
    /// <summary>
    /// Reads the player's app settings from the game's server.
    /// </summary>
    public class HttpAppSettingsGateway : AppSettingsGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpAppSettingsGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<Domain.AppSettings> RetrieveAppSettings()
        {
            // Deserialization runs inside Select, so a malformed body arrives as an error on the
            // returned observable and is not thrown from this method.
            return httpGateway.Get(resolver.UserBaseUrl() + "/app-settings")
                .Select(response => AppSettingsResponse.Deserialize(response.Body).ToAppSettings())
                .RethrowInvalidSession();
        }
    }
}
