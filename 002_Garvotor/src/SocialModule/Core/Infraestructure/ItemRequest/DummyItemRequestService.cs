/*
 * Implements ItemRequestService with no working behaviour. Lifecycle, visibility and read-marking
 * calls return without doing anything. The observables complete at once, after at most one fixed
 * value. Members that would build UI or load the request list throw NotSupportedException, so
 * callers must not reach them through this class.
 */
using SocialModule.Core.Domain.Events;
using SocialModule.Core.Domain.ItemRequests;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Model;
using ItemRequests.Presentation.Buttons;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace SocialModule.Core.Infraestructure.ItemRequest
{
    public class DummyItemRequestService : ItemRequestService
    {
        public void Init()
        {
        }

        public void Disconnect()
        {
        }

        public void SetConnectedUser(string userId)
        {
        }

        public IObservable<AnalyticsEvent> ObserveItemRequestAnalyticsEvents()
        {
            // Completes with no events, so analytics subscribers receive nothing.
            return Observable.Empty<AnalyticsEvent>();
        }

        public void OnInvisible()
        {
        }

        public void OnVisible(string referral, bool isClanMember)
        {
        }

        public void OnVisible(string referral)
        {
        }

        public void AddToParent(Transform transform)
        {
        }

        public IObservable<List<ItemRequestView>> LoadItemRequests()
        {
            // Throws directly rather than returning a failing observable, so the exception
            // surfaces at the call site and not in a subscriber's error handler.
            throw new System.NotSupportedException();
        }

        public IObservable<int> ObserveUnreadItemRequestCount()
        {
            // Emits a single count of zero and then completes, so badge-style observers settle on
            // zero.
            return Observable.Return(0);
        }

        public RectTransform CreateTile()
        {
            throw new System.NotSupportedException();
        }

        public void MarkItemRequestAsRead(params string[] itemRequestIds)
        {
        }

        public IObservable<ItemRequestView> ObserveItemRequestUpdates()
        {
            // Emits one default-constructed view and completes, so subscribers do see a single
            // update rather than silence.
            return Observable.Return(new ItemRequestView());
        }

        public IObservable<ItemRequestView> ObserveItemRequestToClaim()
        {
            return Observable.Return(new ItemRequestView());
        }

        public IObservable<ItemRequestDeleted> ObserveItemRequestDeleted()
        {
            // Emits one deletion with an empty id and the Canceled reason, then completes.
            return Observable.Return(
                new ItemRequestDeleted(string.Empty, DeleteReason.Canceled));
        }

        public void Logout()
        {
        }

        public ItemRequestButtonController CreateButton()
        {
            throw new System.NotSupportedException();
        }
    }
}
