using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Translation;

namespace Garvotor.Sylania.Invitations.Presentation
{
    /// <summary>
    /// Someone invited the player to a friendly battle: the invitation shows over the current
    /// screen until it is answered or withdrawn. The answer actions are taken for the popup's
    /// buttons, which GuestInvitationView does not expose yet.
    /// </summary>
    public class GuestInvitationPresenter
    {
        private readonly LazyInit<UnityGuestInvitationView> lazyView;

        public GuestInvitationPresenter(LazyInit<UnityGuestInvitationView> lazyView,
            AcceptInvitation acceptInvitation, RejectInvitation rejectInvitation, RefreshBattle refreshBattle,
            ToastPresenter toastPresenter, Translator translator, BattleNavigatorGateway battleNavigator,
            LoaderView spinner, LoaderView willyLoader, Metrics metrics)
        {
            this.lazyView = lazyView;
        }

        public void Present(Invitation invitation)
        {
            lazyView.Get().Show(invitation);
        }

        public void Hide()
        {
            if (lazyView.Instantiated)
            {
                lazyView.Get().Hide();
            }
        }
    }
}
