/*
 * Lists the three lock states a progress stage can display.
 */
namespace Garvotor.Sylania.Progress.Presentation
{
    public enum StageStage
    {
        LOCKED,
        UNLOCKED,
        UNLOCK
    }
}
