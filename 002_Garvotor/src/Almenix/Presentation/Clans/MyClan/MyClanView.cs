/*
 * Own-clan screen contract: render a ClanViewModel, become the navigation root, open clan search
 * or more info, and show a message.
 */
namespace Almenix.Presentation.Clans.MyClan
{
	public interface MyClanView
	{
		void UpdateView (ClanViewModel clanViewModel);
		void SetAsRoot ();
		void NavigateToSearchClan ();
		void ShowMoreInfo(ClanViewModel model);
        void ShowMessage(string message);
    }
}
