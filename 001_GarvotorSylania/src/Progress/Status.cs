/*
 * Two outcomes: a stage was unlocked or was not unlocked.
 */
namespace Garvotor.Sylania.Progress
{
    public enum Status
    {
        STAGE_UNLOCKED,
        STAGE_NOT_UNLOCKED
    }
}
