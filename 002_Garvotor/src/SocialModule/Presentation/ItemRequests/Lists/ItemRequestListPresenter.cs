/*
 * Shows a list of item requests in a view and keeps it in step with the service while the screen
 * is resumed. OnResume stores the referral, updates the empty screen and builds a fresh set of
 * subscriptions, which OnPause and OnDestroy dispose. The first load marks the loaded requests as
 * read, removes shown items missing from the new list and pushes the allowed items into the view.
 * When the load completes, it sends an analytics event, updates the empty screen and sorts the
 * items. After that, the update and delete streams keep the view current, all observed on the
 * main-thread scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using ItemRequests.Presentation.Model;
using SocialModule.Core.Domain.Events;
using AnalyticsEvent = SocialModule.Core.Domain.Events.AnalyticsEvent;
using SocialModule.Core.Domain.ItemRequests;
using SocialModule.Core.Domain.Social;
using UnityEngine;
using UniRx;

namespace SocialModule.Presentation.ItemRequests.Lists
{
	public class ItemRequestListPresenter
	{
		/// <summary>
		/// Delay before asking the server again after a connection-related deletion; it is read as
		/// milliseconds, so 2000 means two seconds.
		/// </summary>
		private const float SyncTimeOutInMillis = 2000;

		private readonly ItemRequestListView view;

		private readonly ItemRequestService itemRequestService;

		private readonly IScheduler mainThread;

		private readonly IObserver<AnalyticsEvent> analyticsObserver;

		/// <summary>
		/// Holds every live subscription; it is null while paused or destroyed and is replaced on
		/// each resume.
		/// </summary>
		private CompositeDisposable disposables;

		private string referral;

		private const bool userHasClan = true;

		public ItemRequestListPresenter(
			ItemRequestListView view, 
			ItemRequestService itemRequestService, 
			IScheduler mainThread, 
			IObserver<AnalyticsEvent> analyticsObserver)
		{
			this.view = view;
			this.itemRequestService = itemRequestService;
			this.mainThread = mainThread;
			this.analyticsObserver = analyticsObserver;
		}

		/// <summary>
		/// Init only adds the create button; data subscriptions start in OnResume.
		/// </summary>
		public void Init()
		{
			CreateButton();
		}

		private void AddSubscriptions()
		{
			// Disposing first means a second OnResume without an OnPause does not leave the
			// earlier streams running alongside the new ones.
			RemoveSubscriptions();
			disposables = new CompositeDisposable
			{
				LoadItemRequestsOnResume(),
				SubscribeToItemRequestUpdates(),
				SubscribeToItemRequestDeleted()
			}; 
		}

		private void CreateButton()
		{
			view.AddItemRequestButton(itemRequestService.CreateButton());
		}

		private IDisposable SubscribeToItemRequestDeleted()
		{
			return itemRequestService
				.ObserveItemRequestDeleted()
				.ObserveOn(mainThread)
				.Subscribe(OnDeletedItemRequest);
		}

		private IDisposable SubscribeToItemRequestUpdates()
		{
			return itemRequestService
				.ObserveItemRequestUpdates()
				.ObserveOn(mainThread)
				.Where(CanUpdateItemRequest)
				.Subscribe(itemRequest =>
				{
					view.UpdateItemRequest(itemRequest);
					EvaluateEmptyScreen();
				});
		}

		private IDisposable LoadItemRequestsOnResume()
		{
			return itemRequestService
				.LoadItemRequests()
				.ObserveOn(mainThread)
				.Do(MarkAsRead)
				.Do(RemoveItemRequestsExpired)
				.SelectMany(list => list.ToObservable())
				.Where(CanUpdateItemRequest)
				.DoOnCompleted(TrackNavItemRequestsEvent)
				.DoOnCompleted(EvaluateEmptyScreen)
				.DoOnCompleted(view.SortInstantiatedItems)
				.Subscribe(view.UpdateItemRequest);
		}

		private void TrackNavItemRequestsEvent()
		{
			// Sends the number of shown items and the referral from the latest OnResume.
			analyticsObserver.OnNext(NavItemRequestAnalyticsEvent.Create(view.GetItemsCount(), referral, userHasClan));
		}

		private void RemoveItemRequestsExpired(IList<ItemRequestView> updatedList)
		{
			// Ids shown in the view but absent from the fresh list; for example, shown {a,b,c} and
			// loaded {b,c} removes a.
			IEnumerable<string> deleted = view.GetInstantiatedItemRequestIds()
				.Except(updatedList.Select(i => i.Id));

			foreach (string itemId in deleted)
			{
				view.RemoveItemRequest(itemId);
			}
		}

		private void MarkAsRead(IList<ItemRequestView> itemRequests)
		{
			itemRequestService.MarkItemRequestAsRead(itemRequests.Select(i => i.Id).ToArray());
		}

		private void MarkAsRead(ItemRequestView itemRequest)
		{
			itemRequestService.MarkItemRequestAsRead(itemRequest.Id);
		}

		/* Connection resolves and server data can lag. So if an item request is deleted according to reasons like: connection or Timeout (connection lost)
		* we double check our isActive state asking server a few seconds latter. BUt this only happens in those cases.
		* If the ir is deleted because for a response or a user cancel, our local data must be the right one :)
		*/
		private void OnDeletedItemRequest(ItemRequestDeleted itemRequestDeleted)
		{
			if (itemRequestDeleted.IsConnectionBackReason())
			{
				// Adding the delayed check to disposables means OnPause or OnDestroy cancels a
				// re-check that is still pending.
				disposables.Add(
					Observable
						.Timer(TimeSpan.FromMilliseconds(SyncTimeOutInMillis))
						.SelectMany(_ => itemRequestService.LoadItemRequests())
						.Where(list => !list.Any(i => i.Id.Equals(itemRequestDeleted.Id))) // If IR does not exist, it has been deleted
						.Subscribe(_ => DoDeleteItemRequest(itemRequestDeleted.Id)));
			}
			else
			{
				DoDeleteItemRequest(itemRequestDeleted.Id);
			}
		}

		private void DoDeleteItemRequest(string itemRequesId)
		{
			view.RemoveItemRequest(itemRequesId);
			// The items are sorted again after the removal, then the empty screen is checked
			// because the count may have dropped to zero.
			view.SortInstantiatedItems();
			EvaluateEmptyScreen();
		}

		private void EvaluateEmptyScreen()
		{
			int itemCount = view.GetItemsCount();
			bool hasItems = itemCount > 0;
			if (hasItems)
			{
				view.HideEmptyScreen();
			}
			else
			{
				view.ShowEmptyScreen();
			}
		}

		private bool CanUpdateItemRequest(ItemRequestView itemRequestView) {
			// An inactive request that is not yet on screen is filtered out.
			return itemRequestView.IsActive() || view.IsInstantiated(itemRequestView.Id);
		}

		public void OnDestroy()
		{
			RemoveSubscriptions();
		}

		public void OnPause()
		{
			RemoveSubscriptions();
		}

		private void RemoveSubscriptions()
		{
			// Returns early when already removed, so OnPause followed by OnDestroy disposes only
			// once.
			if (disposables == null || disposables.IsDisposed)
			{
				return;
			}
			disposables.Dispose();
			// Clearing the field lets the next AddSubscriptions build a new collection, since a
			// disposed CompositeDisposable disposes anything added to it later.
			disposables = null;
		}

		public void OnResume(string referral)
		{
			this.referral = referral;

			// Sets the empty screen from the items already in the view before the load finishes.
			EvaluateEmptyScreen();
			AddSubscriptions();
		}
	}
}
