/*
 * Repository of XMPP IQ stanzas: store one, check by id whether it exists, remove one, and stream
 * the stored stanzas.
 */
using Ubiety.Core.Iq;
using UniRx;

namespace Quadevel.Core.Infrastructure.XMPP.Queue
{
    public interface IqRepository : Quadevel.Core.Domain.Repository
    {
        void Put(Iq iq);
        bool Exists(string id);
        void Remove(Iq iq);
        IObservable<Iq> FindAll();
    }
}
