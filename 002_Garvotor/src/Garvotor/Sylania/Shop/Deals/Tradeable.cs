/*
 * Deal item that can be marked tradeable and then traded.
 */
namespace Garvotor.Sylania.Shop.Deals
{
    public interface Tradeable
    {
        void SetTradeable(bool value);
        void Trade();
    }
}
