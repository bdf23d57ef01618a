using System;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceException : Exception
    {
        public IronSourceException(string message) : base(message) { }
    }

    public static class IronSourceAdsUtils
    {
        /// <summary>
        /// A show the SDK refuses becomes an exception, which the ad handler reports as a failed show.
        /// </summary>
        public static void ThrowIronSourceException(IronSourceError error)
        {
            throw new IronSourceException(error.ToString());
        }
    }
}
