using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Integration.Invitation
{
    /// <summary>
    /// Takes the player from an accepted invitation to its battle, with the battle music, as the
    /// battle module resumes a game.
    /// </summary>
    public class InvitationBattleModuleGateway : BattleNavigatorGateway
    {
        private readonly Navigator navigator;
        private readonly MusicPlayer musicPlayer;

        public InvitationBattleModuleGateway(Navigator navigator, MusicPlayer musicPlayer)
        {
            this.navigator = navigator;
            this.musicPlayer = musicPlayer;
        }

        public IObservable<Unit> NavigateToBattle(BattleGame game)
        {
            musicPlayer.PlayTowerDuelMusic();
            return navigator.Navigate(UnityBattleModeView.GetBundleForResumeGame(game));
        }
    }
}
