using UniRx;

namespace UsersRanking.Infrastructure.Services
{
    /// <summary>
    /// Whether the ranking's server can be reached, now and as it changes.
    /// </summary>
    public interface RankingConnectionService
    {
        bool IsConnected();

        IObservable<bool> GetConnectionObservable();
    }
}
