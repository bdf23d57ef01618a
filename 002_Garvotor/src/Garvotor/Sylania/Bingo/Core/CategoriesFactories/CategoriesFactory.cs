/*
 * GetSomeCategory returns one BingoCategory; how it is picked is left to each implementation.
 */
namespace Garvotor.Sylania.Bingo.Core.CategoriesFactories
{
    public interface CategoriesFactory
    {
        BingoCategory GetSomeCategory();
    }
}
