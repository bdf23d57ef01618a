/*
 * Edit-clan form contract. A caller enables or disables the confirm button and fills in title,
 * description, emblem and country. It can also show errors and roll back. With a ClanViewModel, it
 * can either navigate to the clan screen or make that screen the navigation root.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.MyClan;

namespace Almenix.Presentation.Clans
{
	public interface UpdateClanView
	{
		void EnableConfirmButton();
		void DisableConfirmButton();
		void Rollback();
		void ShowErrorMessage(string text);
		void SetEmblem(Emblem emblem);
		void SetCountry(string countryName);
		void NavigateToMyClan(ClanViewModel clanViewModel);
		void MakeMyClanViewAsRoot(ClanViewModel model);
		void SetTitle(string clanName);
		void SetDescription(string description);

    }
}
