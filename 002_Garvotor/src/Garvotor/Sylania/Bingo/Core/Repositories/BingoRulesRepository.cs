/*
 * GetRules returns the BingoRules, and Save takes a BingoRules value to store.
 */
namespace Garvotor.Sylania.Bingo.Core.Repositories
{
    public interface BingoRulesRepository
    {
        BingoRules GetRules();

        void Save(BingoRules rules);
    }
}
