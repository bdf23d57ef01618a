/*
 * Connects the social module's item-request contract to the ItemRequestModule. Init hands the
 * module its message service and params provider. Most other members forward one call to the
 * module. Visibility also emits a navigation analytics event. Attaching to a parent resets the
 * navigator and opens the dashboard list. Analytics events coming out of the module are wrapped
 * into the social module's own event type.
 */
using ItemRequests;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Presentation.Model;
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Domain.ItemRequests;
using SocialModule.Presentation.ItemRequests.Navigations;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace SocialModule.Core.Infraestructure.ItemRequest
{
    /// <summary>
    /// Holds no state of its own beyond the collaborators given to the constructor; all request
    /// state lives in the module.
    /// </summary>
    public class SocialItemRequestService : ItemRequestService
    {
        private readonly MessagesService itemRequestMessagesService;
        private readonly ItemRequestModule itemRequestModule;
        private readonly ItemRequestNavigator itemRequestNavigator;
        /// <summary>
        /// Not called here; it is given to the module in Init, which calls it when it needs
        /// creation parameters.
        /// </summary>
        private readonly Func<IObservable<ItemRequestCreationParams>> itemRequestParamsProvider;
        /// <summary>
        /// Receives the navigation events raised in OnVisible; it is separate from the stream
        /// returned by ObserveItemRequestAnalyticsEvents.
        /// </summary>
        private readonly IObserver<SocialModule.Core.Domain.Events.AnalyticsEvent> analyticsObserver;

        public SocialItemRequestService(MessagesService itemRequestMessagesService,
            ItemRequestModule itemRequestModule, ItemRequestNavigator itemRequestNavigator,
            Func<IObservable<ItemRequestCreationParams>> itemRequestParamsProvider,
            IObserver<SocialModule.Core.Domain.Events.AnalyticsEvent> analyticsObserver)
        {
            this.itemRequestMessagesService = itemRequestMessagesService;
            this.itemRequestModule = itemRequestModule;
            this.itemRequestNavigator = itemRequestNavigator;
            this.itemRequestParamsProvider = itemRequestParamsProvider;
            this.analyticsObserver = analyticsObserver;
        }

        public void Init()
        {
            // The module is given its message service, params provider and Info log level through
            // the chained calls, and Init is the final call in that chain. Any of these settings
            // must be added before the Init call.
            itemRequestModule
                .MessageService(itemRequestMessagesService)
                .ItemRequestParamsProvider(itemRequestParamsProvider)
                .LogState(Garvotor.Utils.Log.State.Info)
                .Init();
        }

        public void Disconnect()
        {
            itemRequestModule.Disconnect();
        }

        public void Logout()
        {
            itemRequestModule.Logout();
        }

        public void SetConnectedUser(string userId)
        {
            itemRequestModule.SetLoggedUserId(userId);
        }

        public void OnInvisible()
        {
            itemRequestModule.OnInvisible();
        }

        public void OnVisible(string referral, bool isClanMember)
        {
            // The module is told only the referral; isClanMember is used solely for the analytics
            // event below.
            itemRequestModule.OnVisible(referral);
            // Every visibility change reports a TAB-area navigation event carrying the same
            // referral and clan flag that were passed in.
            analyticsObserver.OnNext(
                ItemRequests.Core.Events.NavItemRequestAnalyticsEvent.Create(
                    ItemRequests.Core.Events.NavItemRequestAnalyticsEvent.AreaType.TAB, referral, isClanMember));
        }

        public void AddToParent(Transform transform)
        {
            // Clearing the navigator before the module is attached means the dashboard list
            // created afterwards is the only navigation entry.
            itemRequestNavigator.Clear();
            itemRequestModule.AddToParent(transform);
            // Runs after AddToParent, so the list is created once the module already sits under
            // the given transform.
            itemRequestNavigator.CreateItemRequestList("dashboard");
        }

        public IObservable<List<ItemRequestView>> LoadItemRequests()
        {
            return itemRequestModule.LoadItemRequests();
        }

        public IObservable<int> ObserveUnreadItemRequestCount()
        {
            return itemRequestModule.ObserveUnreadItemRequestCount();
        }

        public ItemRequestButtonController CreateButton()
        {
            return itemRequestModule.CreateButton();
        }

        public RectTransform CreateTile()
        {
            return itemRequestModule.CreateTile();
        }

        public void MarkItemRequestAsRead(params string[] itemRequestIds)
        {
            itemRequestModule.MarkItemRequestAsRead(itemRequestIds);
        }

        public IObservable<ItemRequestView> ObserveItemRequestUpdates()
        {
            return itemRequestModule.ObserveItemRequestUpdates();
        }

        public IObservable<ItemRequestView> ObserveItemRequestToClaim()
        {
            return itemRequestModule.ObserveItemRequestToClaim();
        }

        public IObservable<ItemRequestDeleted> ObserveItemRequestDeleted()
        {
            return itemRequestModule.ObserveItemRequestDeleted();
        }

        public void ItemRequestNotificationWasClicked(string type)
        {
            // Passes the notification type straight to the module, which decides what to open.
            itemRequestModule.ItemRequestNotificationWasClicked(type);
        }

        public IObservable<SocialModule.Core.Domain.Events.AnalyticsEvent> ObserveItemRequestAnalyticsEvents()
        {
            // Each module event is wrapped in an ItemRequestSocialAnalyticsEvent. The second
            // Select only widens the element type to the social module's AnalyticsEvent, so the
            // result matches the declared return type.
            return itemRequestModule.ObserveItemRequestAnalyticsEvents()
                .Select(analyticsEvent => new ItemRequestSocialAnalyticsEvent(analyticsEvent))
                .Select<ItemRequestSocialAnalyticsEvent, SocialModule.Core.Domain.Events.AnalyticsEvent>(analyticEvent => analyticEvent);
        }
    }
}
