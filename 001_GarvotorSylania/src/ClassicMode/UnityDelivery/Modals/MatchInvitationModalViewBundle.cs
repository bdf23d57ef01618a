/*
 * Carries a match invitation to its modal: the game id, the inviting username and the accept and
 * reject callbacks. Apply forwards all four to Prepare in the same order the constructor received
 * them.
 */
using System;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class MatchInvitationModalViewBundle : ViewBundle<MatchInvitationModal>
    {
        private readonly long gameId;
        private readonly string inviterUsername;
        private readonly Action onAccept;
        private readonly Action onReject;

        public MatchInvitationModalViewBundle(long gameId, string inviterUsername, Action onAccept, Action onReject)
        {
            this.gameId = gameId;
            this.inviterUsername = inviterUsername;
            this.onAccept = onAccept;
            this.onReject = onReject;
        }

        public void Apply(MatchInvitationModal view)
        {
            view.Prepare(gameId, inviterUsername, onAccept, onReject);
        }
    }
}
