/*
 * Display states the mission widget can be put in through Show.
 */
namespace Garvotor.Sylania.Missions.Presentation.Widget
{
    public enum State
    {
        Locked,
        StartMission,
        InProgress,
        LockedFeature
    }
}
