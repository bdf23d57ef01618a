/*
 * Called to leave the quests module.
 */
namespace Garvotor.Sylania.Quests.Shared
{
    public interface QuestsNavigatorGateway
    {
        void OnExitModule();
    }
}
