/*
 * Implements RankingConnectionService for the users ranking by reading from the social module's
 * ConnectionService: it forwards the current connected check and reduces the status stream to a
 * boolean.
 */
using UniRx;
using UsersRanking.Infrastructure.Services;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Processors.Connection;

namespace SocialModule.Core.Infraestructure.Rankings.Connection
{
    public class UsersRankingConnectionService : RankingConnectionService
    {
        private readonly ConnectionService connectionService;

        public UsersRankingConnectionService(ConnectionService connectionService)
        {
            this.connectionService = connectionService;
        }

        public bool IsConnected()
        {
            return connectionService.IsConnected();
        }

        public IObservable<bool> GetConnectionObservable()
        {
            // Only ConnectionStatus.Connected maps to true; every other status emits false.
            return connectionService.GetConnectionStatusObservable()
                .Select(status => ConnectionStatus.Connected.Equals(status));
        }
    }
}
