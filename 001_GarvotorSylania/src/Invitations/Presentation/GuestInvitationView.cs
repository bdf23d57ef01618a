/*
 * Displays a given invitation and hides it again.
 */
using Garvotor.Sylania.Invitations.Core.Domain;

namespace Garvotor.Sylania.Invitations.Presentation
{
    public interface GuestInvitationView
    {
        void Show(Invitation invitation);
        void Hide();
    }
}
