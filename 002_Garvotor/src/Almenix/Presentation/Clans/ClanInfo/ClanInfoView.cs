/*
 * Screen contract for a clan's details. A caller pushes a ClanViewModel and a location string,
 * toggles the join button, navigates to the clan screen, rolls back, and shows toasts or a popup
 * whose confirm button runs the given Action.
 */
using Almenix.Presentation.Clans.MyClan;
using System;

namespace Almenix.Presentation.Clans.ClanInfo
{
    public interface ClanInfoView
    {
        void UpdateView (ClanViewModel clanViewModel);
        void SetClanLocation(string clanLocation);
        void HideJoinButton();
        void ShowJoinButton();
        void NavigateToMyClan(ClanViewModel clanViewModel);
        void ShowMessagePopup(string message, string confirmButtonText, Action onConfirmButton);
        void Rollback();
		void ShowToastMessage(string message);
    }
}
