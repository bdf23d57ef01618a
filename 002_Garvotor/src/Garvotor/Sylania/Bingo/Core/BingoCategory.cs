/*
 * Six bingo question categories, used by spins, by question navigation and by CategoriesFactory.
 */
namespace Garvotor.Sylania.Bingo.Core
{
    public enum BingoCategory
    {
        History,
        Geography,
        Arts,
        Sports,
        Entertainment,
        Science
    }
}
