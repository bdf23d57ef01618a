/*
 * Drives the clan information popup. On load it shows the view model it was given, fetches the
 * clan again to refresh the view, decides whether to show the join button and records a view
 * event. Joining either adds the user to the clan or, after a confirmation popup, switches the
 * user from their current clan. The screen navigates and shows success before the server call
 * finishes, and a later failure either restores the remote clan or shows an error toast and closes
 * the popup.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Exceptions;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Utils;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.ClanInfo
{
	public class ClanInfoPresenter
	{
		private readonly ClanInfoView view;
		private readonly AddClanUser addClanUser;
		private readonly I18nTexts i18NTexts;
		private readonly Clipboard clipboard;
		private readonly IsConnected isConnected;
		private readonly HasLocalClan hasLocalClan;
		private readonly SwitchClan switchClan;
		private readonly RestoreRemoteClan restoreRemoteClan;
		private readonly IsUserInClan isUserInClan;
		private readonly IScheduler mainThread;
		private readonly GetClanById getClanById;
		private readonly IObserver<AnalyticsEvent> analyticsEvent;
		/// <summary>
		/// The join callback is optional; ClanInfoProvider passes null when the caller gives none.
		/// </summary>
		private readonly Maybe<Action> onJoinSuccess;
		private readonly string referral;
		private ClanViewModel model;

		public ClanInfoPresenter(ClanInfoView view,
			ClanViewModel model,
			I18nTexts i18NTexts,
			Clipboard clipboard,
			IsConnected isConnected,
			AddClanUser addClanUser,
			HasLocalClan hasLocalClan,
			SwitchClan switchClan,
			RestoreRemoteClan restoreRemoteClan,
			IsUserInClan isUserInClan,
			IScheduler mainThread,
			GetClanById getClanById,
			IObserver<AnalyticsEvent> analyticsEvent,
			Action onJoinSuccess,
			string referral)
		{
			this.view = view;
			this.addClanUser = addClanUser;
			this.i18NTexts = i18NTexts;
			this.clipboard = clipboard;
			this.isConnected = isConnected;
			this.hasLocalClan = hasLocalClan;
			this.switchClan = switchClan;
			this.restoreRemoteClan = restoreRemoteClan;
			this.isUserInClan = isUserInClan;
			this.mainThread = mainThread;
			this.getClanById = getClanById;
			this.analyticsEvent = analyticsEvent;
			this.referral = referral;
			this.model = model;
			this.onJoinSuccess = onJoinSuccess.ToMaybe();
		}

		public void DidLoad()
		{
			// The fetch is subscribed on a background scheduler and observed on the main thread.
			// The passed model is therefore displayed first and replaced when the fetched clan
			// arrives.
			RequestClan();
			ShowJoinClanButtonIfMust();
			TrackViewClanInfo();
			view.UpdateView(model);
		}

		public void DidAppear()
		{
		}

		public void WillDisappear()
		{
		}

		public void DidUnload()
		{
		}

		private void RequestClan()
		{
			// A failed fetch shows an error toast and closes the popup.
			getClanById.Execute(model.Id)
				.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
				.ObserveOn(mainThread)
				.Subscribe(clan => { UpdateModel(new ClanViewModel(clan)); }, ShowClanUnableToComplete);
		}

		private void UpdateModel(ClanViewModel model)
		{
			this.model = model;
			// The location name is used as a text id and is resolved through the translations.
			view.SetClanLocation(i18NTexts.GetText(model.Location.Name));
			view.UpdateView(model);
		}

		private void ShowClanUnableToComplete(Exception obj)
		{
			view.ShowToastMessage(i18NTexts.GetText("TID_clan_unable_to_complete"));
			view.Rollback();
		}

		private void ShowJoinClanButtonIfMust()
		{
			// Clan members see the disabled join object; all other users see the active join
			// button.
			isUserInClan.Execute(model.Id).Subscribe(isClanMember =>
			{
				if (isClanMember)
				{
					view.HideJoinButton();
				}
				else
				{
					view.ShowJoinButton();
				}
			});
		}

		public void OnJoinButtonPressed()
		{
			// A user who already has a local clan must confirm leaving it, and the join then uses
			// SwitchClan; otherwise it uses AddClanUser. Both paths fetch the clan by id again
			// first.
			hasLocalClan.Execute().Subscribe(hasClan =>
			{
				if (hasClan)
				{
					view.ShowMessagePopup(i18NTexts.GetText("TID_clan_join_other"),
						i18NTexts.GetText("TID_accept"),
						() => DoJoinToClan(id => getClanById.Execute(id).SelectMany(switchClan.Execute)));
				}
				else
				{
					DoJoinToClan(id => getClanById.Execute(id).SelectMany(addClanUser.Execute));
				}
			});
		}

		public void OnCopyClanCodePressed(string clanCodeValue)
		{
			clipboard.Copy(clanCodeValue);
			view.ShowToastMessage(i18NTexts.GetText("TID_clan_code_copied"));
		}

		private void DoJoinToClan(Func<string, IObservable<Unit>> joinAction)
		{
			// The connection check is synchronous. The callback, the navigation and the success
			// toast all run before joinAction is subscribed, so a later failure has to undo the
			// screen through HandleException.
			if (isConnected.Execute())
			{
				onJoinSuccess.Do(action => action.Invoke());
				view.NavigateToMyClan(model);
				view.ShowToastMessage(i18NTexts.GetText("TID_clan_joined_txt"));
				joinAction.Invoke(model.Id)
					.ObserveOn(mainThread)
					.Subscribe(_ => { TrackJoinClan(model); }, HandleException);
			}
			else
			{
				view.ShowToastMessage(i18NTexts.GetText("TID_clan_unable_to_complete"));
			}
		}

		private void TrackViewClanInfo()
		{
			analyticsEvent.OnNext(
				ViewClanInfoAnalyticsEvent.Create(referral, model.Type.GetId(), 0, model.Location.Id));
		}

		private void TrackJoinClan(ClanViewModel viewModel)
		{
			analyticsEvent.OnNext(
				ConversionJoinClanAnalyticsEvent.Create(viewModel.MembersAmount, referral, 0,
					Role.Member.ToRoleString()));
		}

		private void HandleException(Exception exception)
		{
			// A user who already has a clan gets their remote clan restored, with no toast and no
			// rollback. Any other error shows a message and closes the popup.
			if (exception is UserAlreadyHasAClanException)
			{
				restoreRemoteClan.Execute().ObserveOn(mainThread).Subscribe();
			}
			else
			{
				view.ShowToastMessage(ExtractErrorMessage(exception));
				view.Rollback();
			}
		}

		private string ExtractErrorMessage(Exception exception)
		{
			if (exception is UserHasBeenBannedFromClanException)
			{
				return i18NTexts.GetText("TID_clan_user_banned");
			}

			return i18NTexts.GetText(exception is ClanIsFullException
				? "TID_clan_members_limit"
				: "TID_clan_unable_to_complete");
		}
	}
}
