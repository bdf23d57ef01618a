/*
 * Drives the clan info overlay through MoreInfoClanView. OnLoad shows or hides the invite button
 * by the "invite-user" feature toggle. OnLeaveConfirmed runs LeaveClan, and for each value it
 * emits sends the view to the search screen and then shows the "left" message. OnInviteUser passes
 * the clan id on to the invite observer.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Presentation.Clans.InfoClan;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans.MyClan
{
	public class MoreInfoClanPresenter
	{
		private readonly MoreInfoClanView view;
		private readonly LeaveClan leaveClan;
		private readonly IObserver<string> inviteUserObserver;
		private readonly FeatureToggle featureToggle;
		private readonly I18nTexts i18NTexts;

		public MoreInfoClanPresenter(MoreInfoClanView view, LeaveClan leaveClan, IObserver<string> inviteUserObserver, FeatureToggle featureToggle, I18nTexts i18NTexts)
		{
			this.view = view;
			this.leaveClan = leaveClan;
			this.inviteUserObserver = inviteUserObserver;
			this.featureToggle = featureToggle;
			this.i18NTexts = i18NTexts;
		}

		public void OnLoad()
		{
			featureToggle.DoOrElse("invite-user", () => { view.ShowInviteUserButton(); }, () => { view.HideInviteUserButton(); });
		}

		public void OnLeaveConfirmed(string clanId)
		{
			leaveClan.Execute(clanId).Subscribe(onNext: _ =>
			{
				// Navigation comes before the message, and the message goes to the popup container
				// instead of this overlay.
				view.NavigateToSearchClan();
				view.ShowMessage(i18NTexts.GetText("TID_clan_left"));
			});
		}

		public void OnInviteUser(string clanId)
		{
			inviteUserObserver.OnNext(clanId);
		}
	}
}
