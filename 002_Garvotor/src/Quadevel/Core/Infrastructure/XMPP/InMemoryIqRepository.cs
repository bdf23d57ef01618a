/*
 * Keeps pending Iq stanzas in a dictionary keyed by Id, so lookups and removals by id do not scan.
 * FindAll replays the current values as an observable, and Close empties the store.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Infrastructure.XMPP.Queue;
using System;
using System.Collections.Generic;
using UniRx;
using Ubiety.Core.Iq;

namespace Quadevel.Core.Infrastructure.XMPP
{
    public class InMemoryIqRepository : IqRepository, Repository
    {
        private readonly Dictionary<string, Iq> queue = new Dictionary<string, Iq>();

        public void Put(Iq iq)
        {
            // Dictionary.Add throws on a duplicate or null id, so IqSender assigns a GUID to any
            // Iq that arrives with an empty id.
            queue.Add(iq.Id, iq);
        }

        public bool Exists(string id)
        {
            return queue.ContainsKey(id);
        }
        
        public void Remove(Iq iq)
        {
            queue.Remove(iq.Id);
        }

        public IObservable<Iq> FindAll()
        {
            return queue.Values.ToObservable();
        }
        
        public void Close()
        {
            queue.Clear();
        }
    }
}
