/*
 * Contract for recording whether bingo is enabled as a user property.
 */
namespace Garvotor.Sylania.Integration.Bingo.Core {
    public interface BingoUserPropertyLogger
    {
        void SetBingoEnabledProperty(bool isBingoEnabled);
    }
}
