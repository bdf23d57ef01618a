/*
 * Facade of the item request feature. Init and SetConnectedUser set it up. It is attached under a
 * Transform, told when it becomes visible (with a referral and clan membership) or invisible, and
 * disconnected or logged out. It loads request views and streams updates, requests to claim,
 * deletions, unread counts and analytics events. It marks ids as read and creates buttons and
 * tiles for the caller's UI.
 */
using System;
using System.Collections.Generic;
using ItemRequests.Core.Domain;
using UniRx;
using UnityEngine;
using ItemRequests.Presentation.Model;
using ItemRequests.Presentation.Buttons;
using ItemRequests.Core.Events;
using SocialModule.Core.Domain.Events;

namespace SocialModule.Core.Domain.ItemRequests
{
    public interface ItemRequestService
    {
        void Init();
        void Disconnect();
        void SetConnectedUser(string userId);
        IObservable<SocialModule.Core.Domain.Events.AnalyticsEvent> ObserveItemRequestAnalyticsEvents();
        void OnInvisible();
        void OnVisible(string referral, bool isClanMember);
        void AddToParent(Transform transform);
        IObservable<List<ItemRequestView>> LoadItemRequests();
        IObservable<int> ObserveUnreadItemRequestCount();
        ItemRequestButtonController CreateButton();
        RectTransform CreateTile();
        void MarkItemRequestAsRead(params string[] itemRequestIds);
        IObservable<ItemRequestView> ObserveItemRequestUpdates();
        IObservable<ItemRequestView> ObserveItemRequestToClaim();
        IObservable<ItemRequestDeleted> ObserveItemRequestDeleted();
        void Logout();
    }
}
