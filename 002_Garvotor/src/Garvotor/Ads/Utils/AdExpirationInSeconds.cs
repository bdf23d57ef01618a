/*
 * An ad counts as expired once strictly more than expiresInSeconds have passed since createdAt,
 * measured against UTC.
 */
using System;

namespace Garvotor.Ads.Utils
{
    public class AdExpirationInSeconds : IAdExpiration
    {
        private DateTime createdAt;
        private int expiresInSeconds;

        public AdExpirationInSeconds(DateTime createdAt, int expiresInSeconds)
        {
            this.createdAt = createdAt;
            this.expiresInSeconds = expiresInSeconds;
        }

        public bool IsExpired()
        {
            // With a limit of 30, exactly 30 elapsed seconds is not yet expired.
            return (DateTime.UtcNow - createdAt).TotalSeconds > expiresInSeconds;
        }
    }
}
