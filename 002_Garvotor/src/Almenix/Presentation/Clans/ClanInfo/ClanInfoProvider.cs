/*
 * Assembles the clan information popup. It instantiates the controller from a prefab loaded from
 * Resources, builds the presenter with actions from ClanProvider and the main-thread scheduler,
 * and builds the members widget from the view model's members. It then wires all three with
 * Initialize before returning the controller. onJoinSuccess may be null when the caller needs no
 * callback.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Presentation.Clans.Members;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Utils;
using Garvotor.I18n;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Factories = Almenix.Infrastructure.Factories;

namespace Almenix.Presentation.Clans.ClanInfo
{
	public static class ClanInfoProvider
	{
		public static ClanInfoController ProvideView(ClanViewModel model, string referral, Action onJoinSuccess = null)
		{
			var controller = ProvideUnityView();
			var presenter = ProvidePresenter(controller, model, onJoinSuccess, referral);
			var membersView = ProvideMembersView(model);
			controller.Initialize(presenter, membersView);
			return controller;
		}

		private static ClanInfoController ProvideUnityView()
		{
			// The path is resolved under a Resources folder, and the prefab's root must carry a
			// ClanInfoController, or GetComponent returns null.
			var clanInfoPopupPrefabPath = Factories.ClanProvider.ProvideClanPrefabProvider().ProvideClanInfoPopupPrefabPath();
			var prefab = Resources.Load<GameObject>(clanInfoPopupPrefabPath);
			var clanInfoView = UnityEngine.Object.Instantiate(prefab).GetComponent<ClanInfoController>();
			return clanInfoView;
		}

		private static ClanInfoPresenter ProvidePresenter(ClanInfoView view, ClanViewModel clanViewModel, Action onJoinSuccess, string referral)
		{
			return new ClanInfoPresenter(view,
				clanViewModel,
				Factories.ClanProvider.ProvideI18nTexts(),
				new NativeClipboard(),
				Factories.ClanProvider.ProvideIsConnected(),
				Factories.ClanProvider.ProvideAddClanUser(),
				Factories.ClanProvider.ProvideHasLocalClan(),
				Factories.ClanProvider.ProvideSwitchClan(),
				Factories.ClanProvider.ProvideRestoreRemoteClan(),
				Factories.ClanProvider.ProvideIsUserInClan(),
				Scheduler.MainThread,
				Factories.ClanProvider.ProvideGetClanById(),
				Factories.ClanProvider.ProvideClanAnalyticsEventSubject(),
				onJoinSuccess,
				referral);
		}

		/// <summary>
		/// The widget starts with the members of the passed model; UpdateView later replaces them
		/// with the fetched clan's members.
		/// </summary>
		private static MembersView ProvideMembersView(ClanViewModel model)
		{
			var prefabProvider = Factories.ClanProvider.ProvideClanPrefabProvider();
			var membersView = MembersProvider.ProvideWidgetView(model.Members, prefabProvider.ProvideClanInfoMembersContainerWidgetPrefabDefault());
			return membersView;
		}
	}
}
