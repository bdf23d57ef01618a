/*
 * Supplies the bingo target score as a plain int.
 */
namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoConfigurationFetcher
    {
        int GetTargetScore();
    }
}
