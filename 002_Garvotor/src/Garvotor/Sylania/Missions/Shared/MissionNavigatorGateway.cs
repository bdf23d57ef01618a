/*
 * Lets the missions code leave its module through a navigation call.
 */
namespace Garvotor.Sylania.Missions.Shared
{
    public interface MissionNavigatorGateway
    {
        void ExitModule();
    }
}
