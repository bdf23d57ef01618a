/*
 * Popup for an invitation that raises cancel and focus-lost events; it offers both Close and Hide
 * as separate operations.
 */
using System;
using Garvotor.Sylania.Invitations.Core.Domain;

namespace Garvotor.Sylania.Invitations.Presentation
{
    public interface InvitationPopUpView
    {
        event Action OnInvitationCancel;
        event Action OnFocusLost;
        void Show(Invitation invitation);
        void Close();
        void Hide();

    }
}
