/*
 * Configures the shared social module from app constants and feature flags, installs it, and
 * bridges its static event streams into game services. Initialize builds the module with a chained
 * builder, attaches the optional parts before Init and ranking after Init, points popups and
 * toasts at the game's popup container, and registers subscriptions. Those subscriptions, plus one
 * for each claimed contribution, are gathered in a single disposer that Shutdown releases after
 * disconnecting. The remaining members hand the module's streams to callers, including a combined
 * unread badge count and created async matches.
 */
using System;
using Almenix.Core;
using Almenix.Core.Domain.MatchRequests.Events;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ItemRequest.Core.Actions;
using Garvotor.Sylania.ItemRequest.Presentation.Popups;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Social.Core.Actions;
using Garvotor.Sylania.Social.Core.Messages;
using Garvotor.Sylania.Social.Infrastructure;
using Garvotor.Sylania.Social.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Event;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.I18n;
using Garvotor.Presentation.Views;
using Garvotor.Presentation.Views.Toasts;
using Garvotor.Utilities.Rx;
using ItemRequests;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Presentation;
using UniRx;
using UnityEngine;
using UsersRanking;

namespace Garvotor.Sylania.Social.Core
{
	public partial class SocialModuleAdapter
	{
		/// <summary>
		/// Collects every subscription opened by Initialize and by each claim, so Shutdown can
		/// release them in one call.
		/// </summary>
		readonly Disposer subscriptions = Disposer.Create ();
		private readonly InternetChecker internetChecker;
		private readonly PlayerDetails playerDetails;
		private readonly FeatureChecker featureChecker;
		private readonly SocialModulePopupContainer popupContainer;
		private readonly TrackSocialModuleEvent trackSocialModuleEvent;
		private readonly ClaimReceivedLivesAction claimReceivedLivesAction;
		private readonly ItemRequestStarter itemRequestStarter;
		private readonly RetrieveAccountSettings retrieveAccountSettings;
		/// <summary>
		/// Created by the full constructor and returned unchanged by ObserveRewardAsContributor, so
		/// every caller sees the same stream.
		/// </summary>
		private readonly ISubject<ItemToClaim> OnRewardAsContributor;

		private SocialModule.Presentation.SocialModule instance;
		
		/// <summary>
		/// Leaves every dependency and the contributor subject unset.
		/// </summary>
		public SocialModuleAdapter()
		{
		}
		
		public SocialModuleAdapter(
			InternetChecker internetChecker,
			PlayerDetails playerDetails,
			FeatureChecker featureChecker,
			SocialModulePopupContainer popupContainer,
			TrackSocialModuleEvent trackSocialModuleEvent, 
			ClaimReceivedLivesAction claimReceivedLivesAction, 
			ItemRequestStarter itemRequestStarter)
		{
			this.internetChecker = internetChecker;
			this.playerDetails = playerDetails;
			this.featureChecker = featureChecker;
			this.popupContainer = popupContainer;
			this.trackSocialModuleEvent = trackSocialModuleEvent;
			this.claimReceivedLivesAction = claimReceivedLivesAction;
			this.itemRequestStarter = itemRequestStarter;
			OnRewardAsContributor = new Subject<ItemToClaim>();
		}
		
		public void Initialize()
		{
			I18N.Init(new SylaniaI18NTexts());

			// The app code and endpoints come from SocialModuleConfiguration. The builder result
			// is stored in instance, which the Setup methods below configure further.
			instance = SocialModule.Presentation.SocialModule.WithAppCode(SocialModuleConfiguration.AppCode)
				.InternetNotifier(new SylaniaInternetNotifier(internetChecker))
				.ChatEndpoint(SocialModuleConfiguration.ChatEndpointCode)
				.ClanEndpoint(SocialModuleConfiguration.TeamsEndpointCode)
				.PlatformEndpoint(SocialModuleConfiguration.PlatformEndpointRest)
				.LogState(Garvotor.Utils.Log.State.Enabled)
				.ChatBottomOffset(50);

			// Item request, the hidden ranking score, async duels and online members are all
			// applied to the module before Init runs.
			if (featureChecker.IsItemRequestEnabled())
			{
				SetupItemRequest();
			}
			
			if (!featureChecker.IsTeamUserLevelEnabled())
			{
				instance.HideRankingScore();
			}

			if (featureChecker.IsFriendlyTeamDuelEnabled())
			{
				instance.AsyncMatch(AsyncMatch.Instance);
			}

			if (featureChecker.IsTeamsOnlineStatusEnabled())
			{
				instance.SetRequestOnlineMembersInterval(2000);
				instance.EnableOnlineMembers();
			}
			
			instance.Init();

			// Ranking is attached only after Init has run.
			if (featureChecker.IsRankingEnabled())
			{
				SetupRankingModule();
			}
			
			instance.SetInfoClanItemScore("Prefabs/SylaniaInfoClanRankingScore");
			instance.SetInfoClanHeaderScore("Prefabs/SylaniaInfoClanHeaderScoreDefault");
			// Popups and toasts are parented to the same container that popupContainer returns.
			SocialModule.Presentation.SocialModule.SetPopupContainer(popupContainer.GetPopupContainer());
			ToastProvider.GetInstance().Toast.SetParent(popupContainer.GetPopupContainer());
			
			subscriptions.Add(ObserveAnalytics(trackSocialModuleEvent));
			subscriptions.Add(ObservePlayerHasTeam(playerDetails));

			// Contribution rewards are observed only when item requests are enabled as well, so
			// the contribution flag by itself subscribes nothing.
			if (featureChecker.IsItemRequestEnabled())
			{
				subscriptions.Add(ObserveReceivedLives());

				if (featureChecker.IsContributionRewardEnabled())
				{
					subscriptions.Add(ObserveRewardsAsContributor());
				}
			}
		}

		/// <summary>
		/// A null location is ignored, and the module keeps whatever location it already had.
		/// </summary>
		public virtual void SetUserLocation(string location)
		{
			if (location != null)
			{
				SocialModule.Presentation.SocialModule.SetUserLocation(location);
			}
		}
		
		public void Shutdown()
		{
			// Disconnects the module first, then disposes the collected subscriptions, including
			// claim requests still in flight.
			SocialModule.Presentation.SocialModule.Disconnect();
			subscriptions.Dispose();
		}

		public virtual void EnablePopup()
		{
			popupContainer.SetOnFocusIn();
		}

		public virtual void DisablePopup()
		{
			popupContainer.SetOnFocusOut();
		}
		
		/// <summary>
		/// Each call gets its own pair of counters, captured by the returned stream. Each Do stores
		/// the latest value from its source, and every emission from either source yields the sum.
		/// For example, chat emits 3 and the result is 3; item requests emit 2 and the result is 5;
		/// chat then emits 1 and the result is 3.
		/// </summary>
		public virtual IObservable<int> ObserveUnreadNotificationsCount()
		{
			int chatBadge = 0;
			int itemRequestBadge = 0;

			return Observable.Merge(
				SocialModule.Presentation.SocialModule.ObserveUnreadConversationsCount().Do(chatsUnreads => chatBadge = chatsUnreads),
				SocialModule.Presentation.SocialModule.ObserveUnreadItemRequestCount().Do(itemRequestCount => itemRequestBadge = itemRequestCount))
				.ObserveOnMainThread()
				.Select(_ => chatBadge + itemRequestBadge);
		}

		public virtual IObservable<ItemToClaim> ObserveRewardAsContributor()
		{
			return OnRewardAsContributor;
		}

		public virtual IObservable<AsyncMatchCreatedEvent> ObserveMatchCreated()
		{
			return AsyncMatch.Instance.ObserveAsyncMatchCreated();
		}
		
		private void SetupItemRequest()
		{
			// Contribution reward is enabled on the item request module before that module is
			// handed to the social module.
			var itemRequestModule = itemRequestStarter.Initialize();
			if (featureChecker.IsContributionRewardEnabled())
			{
				itemRequestModule.EnableContributionReward();
			}

			instance.ItemRequest(itemRequestModule);
		}

		private void SetupRankingModule()
		{
			var module = new UserRankingModule();
			
			instance.UserRanking(module);
			instance.HideRankingAvatar();
			instance.SetClansRankingItemScore("Prefabs/SylaniaRankingScoreItemForTeam")
				.SetUsersRankingItemScore("Prefabs/SylaniaRankingScoreItemForUsers");
		}

		private static IDisposable ObserveAnalytics(TrackSocialModuleEvent trackSocialModuleEvent)
		{
			return SocialModule.Presentation.SocialModule.ObserveAnalyticsEvents()
				.ObserveOnMainThread()
				.Subscribe(trackSocialModuleEvent.Execute);
		}

		private static IDisposable ObservePlayerHasTeam(PlayerDetails playerDetails)
		{
			return SocialModule.Presentation.SocialModule.ObserveUserHasClanUpdates()
				.Subscribe(playerDetails.SetHasTeam);
		}

		private IDisposable ObserveReceivedLives()
		{
			// The work happens in Do, so Subscribe needs no handler. Each contribution is claimed
			// on the main thread.
			return SocialModule.Presentation.SocialModule.ObserveContributionsToClaimAsRequester()
				.ObserveOnMainThread()
				.Select(e => e.GetContribution())
				.Do(ClaimReceivedLives)
				.Subscribe();
		}
		
		private void ClaimReceivedLives(ItemRequestContributionView contribution)
		{
			// Claims the contribution by its ids and shows the amount reported by each emission in
			// a reward popup.
			var disposable = claimReceivedLivesAction
				.Execute(contribution.Ids, contribution.ItemRequestId, contribution.ItemId)
				.Subscribe(amount =>
				{
					ShowReceivedLives(contribution, amount);
				});

			// Each claim adds its own disposable, so these pile up until Shutdown disposes them
			// all.
			subscriptions.Add(disposable);
		}

		private void ShowReceivedLives(ItemRequestContributionView contribution, int amount)
		{
			ItemRequestRewardPopup.Show(popupContainer.GetPopupContainer(), contribution, amount);
		}

		private ItemToClaim TransformItemContribution(ItemRequestContributionView contribution)
		{
			return new ItemToClaim(contribution.Ids, contribution.ItemRequestId, contribution.ItemId,
				contribution.TapPostion);
		}
	}
}
