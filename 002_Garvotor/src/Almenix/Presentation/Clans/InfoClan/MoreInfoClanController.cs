/*
 * Shows one clan's details in an overlay and turns its buttons into actions. Initialize fills
 * every text and image from a ClanViewModel and keeps the clipboard, texts, edit callback and
 * model for the click handlers, so it has to run before any click. DidLoad gets a presenter from
 * MoreInfoClanProvider and calls its OnLoad, which calls back ShowInviteUserButton or
 * HideInviteUserButton. DidAppear subscribes the copy, edit, leave, background and invite handlers
 * for the view's lifetime. Leaving goes through a confirmation popup whose confirm button calls
 * the presenter, which then calls NavigateToSearchClan and ShowMessage on this view.
 */
using System;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Services;
using Almenix.Core.Domain.Countries;
using Almenix.Utils;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using SocialModule.Core.Infraestructure.Utils;
using Country = Almenix.Core.Domain.Countries.Country;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.InfoClan
{
	public class MoreInfoClanController : UnityView, MoreInfoClanView
	{
		public UnityEngine.UI.Text Title;
		public UnityEngine.UI.Text ClanName;
		public UnityEngine.UI.Text ClanDescription;
		public UnityEngine.UI.Image ClanEmblem;
		public UnityEngine.UI.Text PrimaryScore;
		public UnityEngine.UI.Text SecondaryScore;
		public UnityEngine.UI.Text ClanMembersAmount;
		public UnityEngine.UI.Text ClanCodeValue;
		public UnityEngine.UI.Text ClanLocationValue;
		public UnityEngine.UI.Text ClanTypeValue;
		public UnityEngine.UI.Button ClanCodeCopyButton;
		public UnityEngine.UI.Button EditClanButton;
		public UnityEngine.UI.Button ClanLeaveButton;
		public UnityEngine.UI.Button InviteUserButton;
		public UnityEngine.UI.Image Background;

		private MoreInfoClanPresenter presenter;
		private Clipboard clipboard;
		private I18nTexts i18NTexts;
		private Action<ClanViewModel> onEditClan;
		private ClanViewModel clanViewModel;

		public void Initialize(ClanViewModel clanViewModel, Clipboard clipboard, I18nTexts i18NTexts, Action<ClanViewModel> onEditClan)
		{
			this.clipboard = clipboard;
			this.i18NTexts = i18NTexts;
			this.onEditClan = onEditClan;
			SetTitle(i18NTexts.GetText("TID_clan_info"));
			SetClanName(clanViewModel.Name);
			SetClanDescription(clanViewModel.Description);
			SetClanEmblem(clanViewModel.Emblem);
			SetPrimaryScore(clanViewModel.PrimaryScore);
			SetSecondaryScore(clanViewModel.SecondaryScore);
			SetClanMembersAmount(clanViewModel.MembersAmount);
			// A missing code shows as an empty string; otherwise it is upper-cased behind a "#",
			// e.g. "abc" becomes "#ABC".
			SetClanCode(clanViewModel.Code != null ?"#" + clanViewModel.Code.ToUpper() : string.Empty);
			SetClanLocation(clanViewModel.Location);
			SetClanType(clanViewModel.Type);
			// The edit, invite and leave handlers read this field when clicked.
			this.clanViewModel = clanViewModel;
			// IsLeader looks only in the model's Members list, so a model with no members, such as
			// one built from a ranking row, hides the edit button.
			EditClanButton.gameObject.SetActive(clanViewModel.IsLeader(UserConfigurations.LoggedUserId));
		}

		protected override void DidLoad()
		{
			presenter = MoreInfoClanProvider.ProvidePresenter(this);
			presenter.OnLoad();
		}

		protected override void DidUnload()
		{
			Destroy(gameObject);
		}

		protected override void DidAppear()
		{
			RegisterLifeCycleSubscriptions(ClanCodeCopyButtonObservable(), EditClanButtonObservable(), LeaveButtonObservable(), CloseOnBackgroundObservable(), InviteUserButtonObservable());
		}

		private IDisposable EditClanButtonObservable()
		{
			return EditClanButton.OnClickAsObservable().Subscribe(_ =>
			{
				// The overlay is dismissed before the callback gets the model.
				DismissOverlay();
				onEditClan(clanViewModel);
			});
		}

		private IDisposable ClanCodeCopyButtonObservable()
		{
			return ClanCodeCopyButton.OnClickAsObservable().Subscribe(_ =>
			{
				// Copies the text as displayed, so the copied code keeps its "#" prefix, or is
				// empty when the clan has no code.
				clipboard.Copy(ClanCodeValue.text);
				ShowInfoMessage(i18NTexts.GetText("TID_clan_code_copied"));
			});
		}
		
		private IDisposable InviteUserButtonObservable()
		{
			return InviteUserButton.OnClickAsObservable().Subscribe(_ =>
			{
				presenter.OnInviteUser(clanViewModel.Id);
			});
		}

		private void ShowInfoMessage(string infoMessage)
		{
			// The toast is parented to this view and lasts four seconds.
			Toast.Create(infoMessage, TimeSpan.FromSeconds(4), transform).Show();
		}

		private IDisposable LeaveButtonObservable()
		{
			return ClanLeaveButton.OnClickAsObservable().Subscribe(_ => { ShowLeaveTeamPopup(); });
		}

		private IDisposable CloseOnBackgroundObservable()
		{
			return Background.OnPointerClickAsObservable().Subscribe(_ => { DismissOverlay(); });
		}

		private void ShowLeaveTeamPopup()
		{
			var leaveClanText = i18NTexts.GetText("TID_clan_leave");
			// Title and message are set and the confirm button has both text and action, so the
			// builder's checks pass; the popup gets a close button but no cancel text or action.
			var popupView = MessagePopupController.Builder().WithCloseButton().WithTitle(leaveClanText).WithMessage(i18NTexts.GetText("TID_clan_leave_question")).WithConfirmButton(i18NTexts.GetText("TID_clan_leave"), () => { presenter.OnLeaveConfirmed(clanViewModel.Id); }).Build();
			PushOverlayView(popupView);
		}

		private void SetTitle(string title)
		{
			Title.text = title;
		}

		private void SetClanName(string clanName)
		{
			// The name is lower-cased first, then passed to CapitalLetter.
			ClanName.text = clanName.ToLower().CapitalLetter();
		}

		private void SetClanDescription(string clanDescription)
		{
			ClanDescription.text = clanDescription.OneLine();
		}

		private void SetClanEmblem(Emblem emblem)
		{
			ClanEmblem.sprite = EmblemSpriteService.GetSprite(emblem.ResourceId);
		}

		private void SetPrimaryScore(long primaryScore)
		{
			PrimaryScore.text = primaryScore.ToString();
		}

		private void SetSecondaryScore(long secondaryScore)
		{
			SecondaryScore.text =  secondaryScore.ToString() ;
		}

		private void SetClanMembersAmount(int clanMembersAmount)
		{
			// The count is shown against a fixed limit of 50, e.g. 12 members gives "12/50".
			ClanMembersAmount.text = clanMembersAmount + "/" + 50;
		}

		private void SetClanCode(string clanCode)
		{
			ClanCodeValue.text = clanCode;
		}

		private void SetClanLocation(Country location)
		{
			// The country's Name is used as a localization key, not shown as it is.
			ClanLocationValue.text = i18NTexts.GetText(location.Name);
		}

		private void SetClanType(ClanType type)
		{
			ClanTypeValue.text = i18NTexts.GetText(type.GetLocalizationKey());
		}

		public void NavigateToSearchClan()
		{
			// After leaving, the clans' navigator opens UnityNavigator's search screen in place of
			// the old team's screens.
			ClanProvider.ProvideNavigator().NavigateToSearchClanScreen("leave_clan");
		}

		public void ShowInviteUserButton()
		{
			InviteUserButton.gameObject.SetActive(true);
		}

		public void HideInviteUserButton()
		{
			InviteUserButton.gameObject.SetActive(false);
		}

		public void ShowMessage(string message)
		{
			// Unlike ShowInfoMessage, the toast goes to the popup container, or to the root screen
			// when there is none, so it does not depend on this overlay's transform.
			Toast.Create(message, TimeSpan.FromSeconds(4), Configuration.PopupContainer.OrElse(Configuration.RootScreenTransform)).Show();
		}
	}
}
