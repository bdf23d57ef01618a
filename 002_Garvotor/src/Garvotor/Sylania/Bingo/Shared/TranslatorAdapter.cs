/*
 * FindCategoryKey maps a BingoCategory to a key string.
 */
using Garvotor.Sylania.Bingo.Core;

namespace Garvotor.Sylania.Bingo.Shared
{
    public interface TranslatorAdapter
    {
        string FindCategoryKey (BingoCategory bingoCategory);
    }
}
