/*
 * Unity view for the clan information popup. It copies a ClanViewModel into its text and image
 * fields, passes each lifecycle call to the members widget first and then to the presenter, and
 * turns button clicks into presenter calls. Initialize must run before the view loads, because
 * DidLoad and the later hooks use the presenter and members view that Initialize sets. The
 * presenter asks this view for navigation, popups and toasts.
 */
using Almenix.Core.Configurations;
using Almenix.Infrastructure.Factories;
using Almenix.Presentation.Clans.Members;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Services;
using Almenix.Utils;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using SocialModule.Core.Infraestructure.Utils;
using Country = Almenix.Core.Domain.Countries.Country;
using ViewNavigator.Infrastructure.Behaviours;

namespace Almenix.Presentation.Clans.ClanInfo
{
	public class ClanInfoController : UnityView, ClanInfoView
	{
		private const string ClanCodePrefix = "#";
		public Text ClanName;
		public Text ClanDescription;
		public Text ClanLocationValue;
		public Text ClanCodeValue;
		public Text ClanMembersAmount;
		public Text PrimaryScore;
		public Text SecondaryScore;
		public Image ClanEmblem;
		public Button ClanCodeCopy;
		public Button JoinClanButton;
		public Button CloseButton;
		public GameObject JoinClanButtonDisabled;
		public Transform MembersContainer;

		private ClanInfoPresenter presenter;
		private MembersView membersView;

		/// <summary>
		/// The members widget gets its container before it is stored, so its rows are placed under
		/// MembersContainer.
		/// </summary>
		public void Initialize(ClanInfoPresenter presenter, MembersView membersView)
		{
			this.presenter = presenter;
			membersView.SetContainer(MembersContainer);
			this.membersView = membersView;
		}

		protected override void DidLoad()
		{
			membersView.DidLoad();
			presenter.DidLoad();
		}

		protected override void DidAppear()
		{
			membersView.DidAppear();
			presenter.DidAppear();

			// Click handlers are subscribed on each appearance and registered with the view
			// lifecycle. The copy button passes the code as displayed, including the leading
			// prefix.
			RegisterLifeCycleSubscriptions(
				ClanCodeCopy
					.OnClickAsObservable()
					.Subscribe(_ => presenter.OnCopyClanCodePressed(ClanCodeValue.text)),
				JoinClanButton
					.OnClickAsObservable()
					.Subscribe(_ => presenter.OnJoinButtonPressed()),
				CloseButton
					.OnClickAsObservable()
					.Subscribe(_ => DismissOverlay()));
		}

		protected override void WillDisappear()
		{
			membersView.WillDisappear();
			presenter.WillDisappear();
		}

		protected override void DidUnload()
		{
			membersView.DidUnload();
			presenter.DidUnload();

			// The popup's GameObject is destroyed once both collaborators have unloaded, so the
			// controller cannot be shown again afterwards.
			Destroy(gameObject);
		}

		public void UpdateView(ClanViewModel clanViewModel)
		{
			ClanName.text = clanViewModel.Name;
			ClanEmblem.sprite = EmblemSpriteService.GetSprite(clanViewModel.Emblem.ResourceId);
			PrimaryScore.text = clanViewModel.PrimaryScore.ToString();
			SecondaryScore.text = clanViewModel.SecondaryScore.ToString();
			// Capacity is a fixed 50, so a clan with 12 members shows 12/50.
			ClanMembersAmount.text = clanViewModel.MembersAmount + "/" + 50;
			ClanDescription.text = StringExtensions.CapitalLetter(clanViewModel.Description);
			// The code is upper-cased and prefixed, so code abc12 is shown as #ABC12.
			ClanCodeValue.text = ClanCodePrefix + clanViewModel.Code.ToUpper();
			membersView.UpdateModel(clanViewModel.Members);
		}

		public void SetClanLocation(string clanLocation)
		{
			ClanLocationValue.text = clanLocation;
		}

		/// <summary>
		/// The active join button and the disabled join object are switched opposite to each other,
		/// so only one of them is visible.
		/// </summary>
		public void ShowJoinButton()
		{
			JoinClanButton.gameObject.SetActive((true));
			JoinClanButtonDisabled.gameObject.SetActive((false));
		}
		
		public void HideJoinButton()
		{
			JoinClanButton.gameObject.SetActive((false));
			JoinClanButtonDisabled.gameObject.SetActive((true));
		}

		/// <summary>
		/// Navigation happens only when the lookup by id emits a clan.
		/// </summary>
		public void NavigateToMyClan(ClanViewModel clanViewModel)
		{
			// The my-clan screen is UnityNavigator's: the clans' navigator opens it with the clan of
			// this id.
			ClanProvider.ProvideGetClanById().Execute(clanViewModel.Id)
				.Subscribe(clan => ClanProvider.ProvideNavigator().NavigateToMyClanScreen(clan, "clan_info"));
		}

		public void ShowMessagePopup(string message, string confirmButtonText, System.Action onConfirmButton)
		{
			var popUpView = MessagePopupController.Builder()
				.WithCloseButton()
				.WithMessage(message)
				.WithConfirmButton(confirmButtonText, onConfirmButton)
				.Build();
			PushOverlayView(popUpView);
		}

		public void ShowToastMessage(string message)
		{
			// The toast lasts four seconds and is attached to the popup container, or to the root
			// screen transform when no container is set.
			var toast = Toast.Create(message, System.TimeSpan.FromSeconds(4), Configuration.PopupContainer.OrElse(Configuration.RootScreenTransform));
			toast.Show();
		}

		/// <summary>
		/// Rolling back closes this popup overlay.
		/// </summary>
		public void Rollback()
		{
			DismissOverlay();
		}
	}
}
