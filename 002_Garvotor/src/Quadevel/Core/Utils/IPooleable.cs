/*
 * Object that is told which pool it belongs to; the pool is passed as an untyped object.
 */
namespace Quadevel.Core.Utils
{
    public interface IPooleable
    {
        void SetPool(object pool);
    }
}
