/*
 * Exposes a count of online users through GetCount.
 */
namespace Almenix.Core.Domain.Clans
{
    public interface OnlineUsers
    {
        int GetCount();
    }
}
