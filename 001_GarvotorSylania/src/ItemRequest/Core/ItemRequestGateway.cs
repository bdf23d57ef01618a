/*
 * Two claims for an item request. Each sends the user id, contribution ids, request id and item
 * id, and emits an integer.
 */
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.ItemRequest.Core
{
    public interface ItemRequestGateway
    {
        IObservable<int> ClaimReceivedLives(string userId, List<string> contributionIds, string itemRequestId, string itemId);
        IObservable<int> ClaimContributorReward(string userId, List<string> contributionIds, string itemRequestId, string itemId);
    }
}
