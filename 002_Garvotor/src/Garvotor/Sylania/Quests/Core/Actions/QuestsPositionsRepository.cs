/*
 * Reads and stores an ordered list of long quest ids.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Quests.Core.Actions
{
    public interface QuestsPositionsRepository
    {
        List<long> Get();
        void Put(IEnumerable<long> orderedIds);
    }
}
