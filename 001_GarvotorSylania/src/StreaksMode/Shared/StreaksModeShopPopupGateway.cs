/*
 * Declares one call that shows the shop popup from streaks mode.
 */
namespace Garvotor.Sylania.StreaksMode.Shared
{
    public interface StreaksModeShopPopupGateway
    {
        void ShowShopPopup();
    }
}
