using UniRx;

namespace SocialModule.Core.Infraestructure.Connection
{
    /// <summary>
    /// Whether the device has internet, now and as it changes; the game gives the module one.
    /// </summary>
    public interface InternetNotifier
    {
        IObservable<bool> GetConnectionObservable();

        bool IsConnected();
    }
}
