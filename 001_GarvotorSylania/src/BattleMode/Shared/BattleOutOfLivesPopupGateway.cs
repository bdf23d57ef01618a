/*
 * Shows the out-of-lives popup and requests a video reward; neither call returns a result.
 */
namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleOutOfLivesPopupGateway
    {
        void ShowPopup();
        void RequestVideoReward();
    }
}
