/*
 * Lists a stage's three states; Won, not InProgress, is the enum's default value.
 */
namespace Garvotor.Sylania.StreaksMode.Core.Domain
{
    public enum StageStatus
    {
        Won,
        InProgress,
        Lost
    }
}
