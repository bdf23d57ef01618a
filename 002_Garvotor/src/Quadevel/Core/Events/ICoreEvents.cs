/*
 * Core event callbacks for connection, stream close, authentication, sync success and showing
 * previous messages, each taking its own params object.
 */
using Quadevel.Core.Events.Params;
using Quadevel.Core.Infrastructure.Messages.Events.Params;

namespace Quadevel.Core.Events
{
    public interface ICoreEvents

    {
        void OnUserConnected(UserConnectedEventParams userConnectedEventParams);

        void OnStreamClosed(StreamClosedEventParams streamClosedEventParams);

        void OnUserAuthenticated(UserAuthenticatedEventParams userAuthenticatedEventParams);

        void OnSyncOk(SyncOkEventParams syncOkEventParams);

        void OnShowPreviousMessages(ShowPreviousMessagesEventParams eventParams);
    }
}
