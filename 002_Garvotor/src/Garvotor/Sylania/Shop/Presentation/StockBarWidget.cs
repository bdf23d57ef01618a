/*
 * Stock display for four power-ups and gold. The infinite flag defaults to false, and gold has no
 * such flag.
 */
namespace Garvotor.Sylania.Shop.Presentation
{
    public interface StockBarWidget
    {
        void SetExtraTimes(int extraTimes, bool infinite = false);
        void SetBombs(int bombs, bool infinite = false);
        void SetSkips(int skips, bool infinite = false);
        void SetDoubleGuesses(int doubleGuesses, bool infinite = false);
        void SetGold(int gold);
    }
}
