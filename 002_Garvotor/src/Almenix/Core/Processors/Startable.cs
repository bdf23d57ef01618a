/*
 * Start takes and returns nothing, unlike the Quadevel Startable, whose Start returns a Stopable.
 */
namespace Almenix.Core.Processors
{
    public interface Startable
    {
        void Start();
    }
}
