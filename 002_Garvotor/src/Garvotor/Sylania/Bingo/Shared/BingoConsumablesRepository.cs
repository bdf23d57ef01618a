/*
 * Flush hands out BingoCurrencyAmount items as an IEnumerable.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core.Domain;

namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoConsumablesRepository
    {
        IEnumerable<BingoCurrencyAmount> Flush();
    }
}
