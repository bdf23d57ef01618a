/*
 * View operations for extra clan info: toggling the invite button, showing a message, and going to
 * clan search.
 */
namespace Almenix.Presentation.Clans.InfoClan
{
	public interface MoreInfoClanView
	{
		void NavigateToSearchClan();
		void ShowInviteUserButton();
        void HideInviteUserButton();
        void ShowMessage(string message);
    }
}
