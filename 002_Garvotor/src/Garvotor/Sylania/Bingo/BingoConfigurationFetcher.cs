/*
 * Declares a single-method contract whose implementations supply an integer target score to
 * callers.
 */
namespace Garvotor.Sylania.Bingo
{
    public interface BingoConfigurationFetcher
    {
        int GetTargetScore();
    }
}
