/*
 * Contract returning the user's location as a Maybe, which may be empty.
 */
using Functional.Maybe;

namespace Almenix.Core.Configurations
{
    public interface UserLocationService
    {
        Maybe<Actions.Geolocation.LocationInfo> getUserLocation();
    }
}
