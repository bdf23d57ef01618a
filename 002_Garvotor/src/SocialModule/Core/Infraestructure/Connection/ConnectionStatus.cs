/*
 * Connection lifecycle: disconnected, connecting, connected or closed.
 */
namespace SocialModule.Core.Infraestructure.Connection
{
    public enum ConnectionStatus {Disconnected, Connecting, Connected, Closed}
}
