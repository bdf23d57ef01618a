/*
 * Declares the one call a client offers for updating GDPR consent in the InMobi mediation adapter,
 * passed as string key-value pairs.
 */
using System.Collections.Generic;

namespace GoogleMobileAds.Common.Mediation.InMobi
{
    public interface IInMobiClient
    {
        // Updates GDPR consent.
        void UpdateGDPRConsent(Dictionary<string, string> consentObject);
    }
}
