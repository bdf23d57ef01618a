/*
 * Stage display states: LOCKED, UNLOCKED and UNLOCK.
 */
namespace Garvotor.Sylania.Progress.Presentation.Screen
{
    public enum StageStage
    {
        LOCKED,
        UNLOCKED,
        UNLOCK
    }
}
