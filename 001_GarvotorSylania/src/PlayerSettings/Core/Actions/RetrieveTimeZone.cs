/*
 * Chooses a time zone id in order of preference: a fake one when provided, otherwise the current
 * id, otherwise the default universal one.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public interface RetrieveTimeZone
    {
        string TimeZoneId();
    }
    
    internal class UnityRetrieveTimeZone : RetrieveTimeZone
    {
        private readonly string universalTimeZone;
        private readonly string currentTimeZoneId;
        private readonly Func<Maybe<string>> getFakeTimeZoneOffset;

        public UnityRetrieveTimeZone(string defaultUniversalTimeZone, string currentTimeZoneId,
            Func<Maybe<string>> getFakeTimeZoneOffset)
        {
            universalTimeZone = defaultUniversalTimeZone;
            this.currentTimeZoneId = currentTimeZoneId;
            this.getFakeTimeZoneOffset = getFakeTimeZoneOffset;
        }

        public string TimeZoneId()
        {
            // The function is called on every request, so a change to the fake value takes effect
            // without building a new instance.
            var maybeFakeTimeZone = getFakeTimeZoneOffset();
            // A null current id becomes Nothing through ToMaybe, which gives the universal zone;
            // an empty string is not null, so it is returned as it is.
            return maybeFakeTimeZone.OrElse(currentTimeZoneId.ToMaybe().OrElse(universalTimeZone));
        }
    }
}
