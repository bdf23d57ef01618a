/*
 * The three states a challenge can be in: Completed, Available and Locked.
 */
namespace Garvotor.Sylania.Events.Core.Domain
{
    public enum ChallengeStatus
    {
        Completed,
        Available,
        Locked
    }
}
