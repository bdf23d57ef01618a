/*
 * Reconnection policy with Next returning a long, and a Reset.
 */
namespace Quadevel.Core.Infrastructure.Connections.Reconnection
{
    public interface ReconnectionPolicy
    {
        long Next();

        void Reset();
    }
}
