/*
 * Reads and replaces a list of integer event ids.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public interface EventsBadgeRepository
    {
        List<int> Find();
        void Put(List<int> refreshedEventIds);
    }
}
