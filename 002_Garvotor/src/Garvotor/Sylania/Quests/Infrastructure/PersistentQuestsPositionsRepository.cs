/*
 * Saves and reads the ordered list of quest ids through a LocalPersistence instance, using one
 * fixed key for both reads and writes.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    public class PersistentQuestsPositionsRepository : QuestsPositionsRepository
    {
        
        private readonly LocalPersistence storage;
        /// <summary>
        /// Get and Put share this key, so the ids Put saves are the ones Get reads back.
        /// </summary>
        private const string questsOrderKey = "quests/orderedIds";
        
        public PersistentQuestsPositionsRepository(LocalPersistence storage)
        {
            this.storage = storage;
        }
        
        public List<long> Get()
        {
            return storage.GetLongList(questsOrderKey);
        }
        
        public void Put(IEnumerable<long> orderedIds)
        {
            storage.Save(questsOrderKey, orderedIds);
        }


    }
}
