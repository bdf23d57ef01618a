using Almenix.Core.Actions.Geolocation;
using Functional.Maybe;

namespace Almenix.Core.Configurations
{
    /// <summary>
    /// Reads the location set through AlmeNix.SetUserLocation. The result is Nothing until that has
    /// been called.
    /// </summary>
    public class LocalUserLocationService : UserLocationService
    {
        public Maybe<LocationInfo> getUserLocation()
        {
            return UserConfigurations.LoggedUserLocation;
        }
    }
}
