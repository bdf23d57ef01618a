/*
 * Bingo currencies with explicit values 0 to 4, so each member keeps its number even if members
 * are reordered.
 */
namespace Garvotor.Sylania.Bingo.Core.Domain
{
    public enum BingoCurrency
    {
        crowns = 0,
        gold = 1,
        bomb = 2,
        skip = 3,
        double_guess = 4
    }
}
