/*
 * Applied by the battle view's Show, it makes the view raise LobbyOpened.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
	public class BattleLobbyBundle : ViewBundle<UnityBattleModeView> {

        public void Apply(UnityBattleModeView view)
        {
            view.PrepareForLobby();
        }
    }
}
