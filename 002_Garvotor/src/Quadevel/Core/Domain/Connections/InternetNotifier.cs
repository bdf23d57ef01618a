/*
 * Internet availability as a boolean stream or a current flag.
 */
using UniRx;

namespace Quadevel.Core.Domain.Connections
{
    public interface InternetNotifier
    {
        IObservable<bool> GetConnectionObservable();

        bool IsConnected();
    }
}
