/*
 * Observes online users as a stream of OnlineUsers.
 */
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Utils
{
    public interface OnlineUsersWatcher
    {
        IObservable<OnlineUsers> Observe();
    }
}
