/*
 * View of one item request tile. It shows the requester name, a title, progress as a current value
 * over a total, received and contribute texts, and an optional icon. Its contribute button can be
 * enabled, disabled, or shown in default or locked colours. It also exposes streams for progress
 * bar completion and for the button's position.
 */
using Functional.Maybe;
using ItemRequests.Core.Domain;
using UniRx;
using UnityEngine;

namespace ItemRequests.Presentation.Tiles
{
    public interface ItemRequestTileView
    {
        void SetUserRequester(string userName);
        void UpdateProgress(int currentValue, int total);
        void EnableContributeButton();
        void DisableContributeButton();
        void ShowDefaultColorButton();
        void ShowLockColorButon();
        void SetTitle(string text);
        IObservable<Unit> GetProgressBarCompleteObservable();
        void SetItemsReceived(string text);
        void SetContributeText(string text);
        void UpdateIcon(Maybe<ItemResources> iconRef);
        IObservable<Vector3> GetContributionButtonPosition();
    }
}
