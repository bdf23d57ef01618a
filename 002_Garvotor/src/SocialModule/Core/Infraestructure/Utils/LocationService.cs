using UniRx;

namespace SocialModule.Core.Infraestructure.Utils
{
    /// <summary>
    /// Where the player is, as a service finds it.
    /// </summary>
    public interface LocationService
    {
        IObservable<LocationInfo> GetLocation();
    }
}
