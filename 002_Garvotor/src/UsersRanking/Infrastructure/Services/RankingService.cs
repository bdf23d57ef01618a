using System.Collections.Generic;
using UniRx;
using UsersRanking.Presentation;

namespace UsersRanking.Infrastructure.Services
{
    /// <summary>
    /// A ranking the game gives the module (global, local, friends), and the connection it is
    /// read over.
    /// </summary>
    public interface RankingService
    {
        IObservable<IList<RankingItem>> GetRanking();

        RankingConnectionService GetConnectionService();
    }
}
