/*
 * Empty marker type with no data, told apart only by its type.
 */
namespace Quadevel.Core.Domain.Sync
{
    public class SyncEvent
    {
        public SyncEvent()
        {
        }
    }
}
