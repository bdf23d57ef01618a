/*
 * Stores and retrieves a list of clan models through observables.
 */
using System.Collections.Generic;
using UniRx;

namespace Almenix.Core.Domain.Clans
{
    public interface ClansRepository
    {
        IObservable<Unit> Put(IList<ClanModel> clanModels);

        IObservable<IList<ClanModel>> Get();
    }
}
