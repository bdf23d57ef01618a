/*
 * Returns the logged user's stored location wrapped as a Maybe, which is empty when no location is
 * stored.
 */
using Functional.Maybe;
using SocialModule.Core.Configuration;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class LocalUserLocationService : UserLocationService
    {
        public Maybe<LocationInfo> getUserLocation()
        {
            return UserConfigurations.LoggedUserLocation.ToMaybe();
        }
    }
}
