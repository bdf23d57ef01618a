/*
 * Reports, as a boolean, whether the home tutorial steps are completed.
 */
namespace Garvotor.Sylania.Missions.Shared
{
    public interface TutorialHomeStepsCompletedGateway
    {
        bool Check();
    }
}
