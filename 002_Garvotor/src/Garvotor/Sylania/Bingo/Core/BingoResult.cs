/*
 * State of a bingo card: won, lost, or still in progress.
 */
namespace Garvotor.Sylania.Bingo.Core
{
    public enum BingoResult
    {
        Win,
        Lose,
        InProgress
    }
}
