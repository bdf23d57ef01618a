/*
 * Builds the ad manager address for the current user, choosing the host variant and platform
 * segment from the platform and environment resolvers.
 */
using System;

namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    public class GetAdManagerUrlForEnvironmentPlatformAndDeviceId : GetAdManagerUrl
    {
        private readonly EnvironmentResolver environmentResolver;
        private readonly PlatformResolver platformResolver;
        private readonly UserIdResolver userIdResolver;

        /// <summary>
        /// Placeholder 0 is the host suffix, 1 is the user id and 2 is the platform name. The
        /// tablet flag is fixed to false.
        /// </summary>
        private const string UrlTemplate = "https://api.platform{0}.ads-backend.example/games/TC2/advertising/users/{1}/platforms/{2}?is_tablet=false";

        public GetAdManagerUrlForEnvironmentPlatformAndDeviceId(EnvironmentResolver environmentResolver,
                                                                PlatformResolver platformResolver,
                                                                UserIdResolver userIdResolver)
        {
            this.environmentResolver = environmentResolver;
            this.platformResolver = platformResolver;
            this.userIdResolver = userIdResolver;
        }

        public string Execute()
        {
            // The id is generated before any check, so it is produced even when the method ends by
            // throwing.
            var userId = userIdResolver.Generate();

            // Example: Android in development gives the suffix -staging and the platform android,
            // while iOS in production gives an empty suffix and ios.
            if (platformResolver.IsAndroid() && environmentResolver.IsProduction())
            {
                return string.Format(UrlTemplate, string.Empty, userId, "android");
            }
            if (platformResolver.IsAndroid() && environmentResolver.IsDevelopment())
            {
                return string.Format(UrlTemplate, "-staging", userId, "android");
            }
            if (platformResolver.IsIos() && environmentResolver.IsProduction())
            {
                return string.Format(UrlTemplate, string.Empty, userId, "ios");
            }
            if (platformResolver.IsIos() && environmentResolver.IsDevelopment())
            {
                return string.Format(UrlTemplate, "-staging", userId, "ios");
            }

            // Any other pairing, such as a platform that is neither Android nor iOS or an
            // environment that is neither production nor development, has no address.
            throw new Exception("Could not get configuration");
        }
    }
}
