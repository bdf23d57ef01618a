/*
 * Lists the display states of the mission widget.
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
