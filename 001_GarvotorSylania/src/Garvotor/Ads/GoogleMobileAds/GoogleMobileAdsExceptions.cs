/*
 * Two exception types that carry only a message, so callers can tell these Google Mobile Ads
 * failures apart by type.
 */
using System;

namespace Garvotor.Ads.GoogleMobileAds
{
    public class NotInitializedException : Exception
    {
        public NotInitializedException(string message) : base(message) { }
    }

    public class AdRequestResponseFailedException : Exception
    {
        public AdRequestResponseFailedException(string message) : base(message) { }
    }
}
