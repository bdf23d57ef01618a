using UniRx;

namespace SocialModule.Core.Infraestructure.Connection
{
    /// <summary>
    /// Asks the social server whether the connection still answers.
    /// </summary>
    public interface PingService
    {
        IObservable<Unit> Ping();
    }
}
