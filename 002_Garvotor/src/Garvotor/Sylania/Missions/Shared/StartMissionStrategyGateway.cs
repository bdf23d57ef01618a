/*
 * Declares a single-method contract whose implementations return a boolean flag to their callers.
 */
namespace Garvotor.Sylania.Missions.Shared
{
    public interface StartMissionStrategyGateway
    {
        bool IsAutomatically();
    }
}
