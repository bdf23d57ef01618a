/*
 * Sends a sync request for a long date.
 */
namespace Quadevel.Core.Domain.Sync
{
    public interface ISyncService
    {
        void SendSync(long date);
    }
}
