/*
 * Immutable pairing of an ads provider with the app id used to initialize it, built by AdsService
 * from the mediators that match.
 */
using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Actions
{
    public class ProviderAppIdPair
    {
        public ProviderAppIdPair(IAdsProvider provider, string appId)
        {
            Provider = provider;
            AppId = appId;
        }

        public IAdsProvider Provider { get; private set; }
        public string AppId { get; private set; }
    }
}
