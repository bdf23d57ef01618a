/*
 * Sends a ping, returning a Unit observable.
 */
using UniRx;

namespace Quadevel.Core.Domain.Connections
{
    public interface PingService
    {
        IObservable<Unit> Ping();
    }
}
