/*
 * Declares a reconnection schedule that yields its next value, can be reset, and reports a count.
 */
namespace SocialModule.Core.Domain.Connections
{
    public interface ReconnectionPolicy
    {
        long Next();
        void Reset();
        long GetCount();
    }
}
