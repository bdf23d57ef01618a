/*
 * Answers whether the missions feature should run its new flow.
 */
namespace Garvotor.Sylania.Missions.Shared
{
    public interface MissionsFeatureCheckerGateway
    {
        bool ShouldUseMissionsNewFlow();
    }
}
