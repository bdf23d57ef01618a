/*
 * Anything that can be started explicitly through Start.
 */
namespace ItemRequests.Core.Domain
{
    public interface Startable
    {
        void Start();
    }
}
