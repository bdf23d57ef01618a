using Functional.Maybe;

namespace SocialModule.Core.Infraestructure.Utils
{
    /// <summary>
    /// The location kept for the logged player, if any.
    /// </summary>
    public interface UserLocationService
    {
        Maybe<LocationInfo> getUserLocation();
    }
}
