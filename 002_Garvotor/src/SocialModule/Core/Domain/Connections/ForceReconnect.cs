/*
 * A one-action command that asks the given ConnectionService to force a reconnect each time
 * Execute is called.
 */
using SocialModule.Core.Processors.Connection;

namespace SocialModule.Core.Domain.Connections
{
    public class ForceReconnect
    {
        private readonly ConnectionService connectionService;

        public ForceReconnect(ConnectionService connectionService)
        {
            this.connectionService = connectionService;
        }

        public void Execute()
        {
            connectionService.ForceReconnect();
        }
    }
}
