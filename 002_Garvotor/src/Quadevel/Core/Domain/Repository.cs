/*
 * Base repository contract with a Close method.
 */
namespace Quadevel.Core.Domain
{
    public interface Repository
    {
        void Close();
    }
}
