/*
 * Connection control: connect with an xid and password, disconnect with or without clearing
 * credentials, and read the connection state.
 */
using Quadevel.Core.Infrastructure.Connections;

namespace Quadevel.Core.Domain.Connections
{
    public interface ConnectionService
    {
        void Connect(string xid, string password);

        void Disconnect();

        bool IsConnected();

        void DisconnectAndClearCredentials();

        QuadeVelConnectionState GetConnectionState();
    }
}
