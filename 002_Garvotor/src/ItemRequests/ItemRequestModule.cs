/*
 * Facade through which host code configures and queries the item-request feature. Its setters
 * write into shared static state (Provider, Configuration, UserConfigurations) that the actions
 * built by ItemRequestProvider read later, so configuration should come before the calls that use
 * it. Init needs MessageService to have been called first; it registers that service, applies the
 * log level and runs the provider's init action. The Observe methods hand back streams from
 * ItemRequestProvider, and the two contribution streams are enriched with any stored button
 * position for their request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Garvotor.Utils.Log;
using Functional.Maybe;
using ItemRequests.Core;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using ItemRequests.Core.Infrastructure.Utils;
using ItemRequests.Infrastructure.Providers;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Presentation.LifeCycles;
using ItemRequests.Presentation.Model;
using ItemRequests.Presentation.Services;
using ItemRequests.Presentation.UnityInfrastructure;
using UnityEngine;
using UniRx;

namespace ItemRequests
{
    public class ItemRequestModule
    {
        /// <summary>
        /// Referral sent with the analytics event when a notification is clicked, alongside the
        /// notification's type.
        /// </summary>
        private const string NotificationReferral = "notification";
        private MessagesService messagesService;

        /// <summary>
        /// Set only by AddToParent; OnInvisible and OnVisible reach a lifecycle group only through
        /// it, so they have no effect for a parent without one.
        /// </summary>
        private Maybe<ItemRequestLifeCycleGroup> itemRequestLifeCycleGroup;
        /// <summary>
        /// Log level applied at Init; it stays Error unless LogState is called before Init.
        /// </summary>
        private State logState = State.Error;

        public ItemRequestModule() { }

        /// <summary>
        /// Registers the sprite service and replaces the resource list; called with no resources,
        /// the list becomes empty. It returns void, so it cannot sit inside a builder chain.
        /// </summary>
        public void ItemResources(ItemRequestSpriteService spriteService, params ItemResources[] itemResourceses)
        {
            if (spriteService == null) throw new ItemRequestInitializationException("Must Provide a Sprite Service");

            Provider.Set<ItemRequestSpriteService>(spriteService);
            Configuration.ItemResourcesList = itemResourceses.ToList();
        }

        public ItemRequestModule ItemRequestParamsProvider(Func<IObservable<ItemRequestCreationParams>> itemRequestParamsProvider)
        {
            Configuration.ItemRequestParamsProvider = itemRequestParamsProvider;
            return this;
        }

        /// <summary>
        /// Throws unless MessageService was called first. The log state is applied only here, so a
        /// later LogState call has no effect until Init runs again.
        /// </summary>
        public void Init()
        {
            if (messagesService == null) throw new ItemRequestInitializationException("Must Provide a Message Service");

            Provider.Set<MessagesService>(messagesService);
            ItemRequestLog.SetLogState(logState);
            ItemRequestProvider.ProvideInit().Execute();
        }

        public ItemRequestModule MessageService(MessagesService messagesService)
        {
            this.messagesService = messagesService;
            return this;
        }

        public ItemRequestModule LogState(State state)
        {
            logState = state;
            return this;
        }

        /// <summary>
        /// Loads and instantiates the button prefab from a Resources folder, then runs its
        /// controller's Init before handing it out; the prefab must carry an
        /// ItemRequestButtonController.
        /// </summary>
        public ItemRequestButtonController CreateButton()
        {
            GameObject itemRequestButton = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ItemRequestButton")) as GameObject;
            ItemRequestButtonController itemRequestButtonController = itemRequestButton.GetComponent<ItemRequestButtonController>();
            itemRequestButtonController.Init();
            return itemRequestButtonController;
        }

        /// <summary>
        /// Unlike CreateButton, no component is initialised here; the caller gets the tile's
        /// RectTransform to place it.
        /// </summary>
        public RectTransform CreateTile()
        {
            GameObject tileGameObject = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ItemRequestTile")) as GameObject;
            RectTransform rectTransform = tileGameObject.GetComponent<RectTransform>();
            return rectTransform;
        }

        public void AddToParent(Transform parent)
        {
            // A parent without a lifecycle group leaves this as Nothing.
            itemRequestLifeCycleGroup = parent.gameObject.GetComponentOrDefault<ItemRequestLifeCycleGroup>().ToMaybe();
            Configuration.RootScreenTransform = parent.gameObject.GetComponentOrDefault<RectTransform>();
        }

        public void MarkItemRequestAsRead(params string[] itemRequestIds)
        {
            ItemRequestProvider.ProvideMarkItemRequestAsRead().Execute(itemRequestIds);
        }

        public IObservable<int> ObserveUnreadItemRequestCount()
        {
            return ItemRequestProvider.ProvideGetUnreadItemRequestCount().Execute();
        }

        public IObservable<ItemRequestView> ObserveItemRequestUpdates()
        {
            return ItemRequestProvider.ProvideGetItemRequestUpdates().Execute();
        }

        public IObservable<ContributionEvent> ObserveContributionsToClaimAsContributor()
        {
            return ItemRequestProvider.ProvideGetContributionsToClaimAsContributor().Execute()
                .Where(_ => Configuration.ContributionRewardEnabled).SelectMany(e =>
                ItemRequestProvider.ProvideSetButtonPositionToContributionEvent().Execute(e));
        }

        /// <summary>
        /// Contributors are rewarded for their contributions: from now on those contributions are
        /// given to claim.
        /// </summary>
        public void EnableContributionReward()
        {
            Configuration.ContributionRewardEnabled = true;
        }

        public IObservable<ItemRequestView> ObserveItemRequestToClaim()
        {
            return ItemRequestProvider.ProvideGetItemRequestToClaim().Execute();
        }

        public IObservable<ContributionEvent> ObserveContributionsToClaimAsRequester()
        {
            // Unlike the contributor stream, requester contributions are not gated by
            // ContributionRewardEnabled.
            return ItemRequestProvider.ProvideGetItemPartialRequestToClaim().Execute().SelectMany(e =>
                ItemRequestProvider.ProvideSetButtonPositionToContributionEvent().Execute(e));
        }
        
        public IObservable<ItemRequestDeleted> ObserveItemRequestDeleted()
        {
            return ItemRequestProvider.ProvideGetItemRequestDeleted().Execute();
        }

        public IObservable<ItemRequestNotification> ObserveSchedulableNotifications()
        {
            // Returns the provider's notification stream itself, while GetSchedulableNotifications
            // runs an action to produce one.
            return ItemRequestProvider.ProvideItemRequestNotificationObservable();
        }
        
        public IObservable<ItemRequestNotification> GetSchedulableNotifications()
        {
            return ItemRequestProvider.ProvideGetSchedulableNotification().Execute();
        }
        
        public IObservable<List<ItemRequestView>> LoadItemRequests()
        {
            return ItemRequestProvider.ProvideGetInteractableItemRequests().Execute();
        }

        /// <summary>
        /// Clears only the user identity and leaves stored item requests in place. Actions read
        /// LoggedUserId per item, so later events are matched against an empty id.
        /// </summary>
        public void Disconnect()
        {
            UserConfigurations.LoggedUserId = string.Empty;
            UserConfigurations.LoggedUsername = string.Empty;
        }

        /// <summary>
        /// Clears both repositories but leaves the user id set; call Disconnect as well to clear
        /// the identity.
        /// </summary>
        public void Logout()
        {
            ItemRequestProvider.ProvideItemRequestRepository().Clear();
            ItemRequestProvider.ProvideItemRequestReadRepository().Clear();
        }

        public void SetLoggedUserId(string userId)
        {
            UserConfigurations.LoggedUserId = userId;
        }

        public void SetItemRequestCreationAvailableReminderDelayInMillis(long millis)
        {
            Configuration.ItemRequestCreationAvailableReminderDelayInMillis = millis;
        }

        public void OnInvisible()
        {
            // Does nothing when no lifecycle group was found.
            itemRequestLifeCycleGroup.Do(group => group.OnPause());
        }

        public void OnVisible(string referral)
        {
            itemRequestLifeCycleGroup.Do(group => group.OnResume(referral));
        }
        
        public void ItemRequestNotificationWasClicked(string type)
        {
            // The type is tracked together with the fixed notification referral.
            ItemRequestProvider.ProvideTrackItemRequestNotificationAnalyticsEvent().Execute(type, NotificationReferral);
        }
        
        public IObservable<AnalyticsEvent> ObserveItemRequestAnalyticsEvents()
        {
            return ItemRequestProvider.ProvideItemRequestAnalyticsEventsObservable();
        }

        /// <summary>
        /// Thrown by ItemResources and Init when a required service is missing.
        /// </summary>
        public class ItemRequestInitializationException : Exception
        {
            public ItemRequestInitializationException(string message) : base(message)
            {
            }
        }
    }
}
