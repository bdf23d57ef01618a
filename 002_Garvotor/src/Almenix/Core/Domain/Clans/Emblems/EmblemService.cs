/*
 * Emblem lookup: by id, the first one, or all as a stream.
 */
using UniRx;

namespace Almenix.Core.Domain.Clans.Emblems
{
    public interface EmblemService
    {
        Emblem Find(string id);

        IObservable<Emblem> GetAll();

        Emblem First();
    }
}
