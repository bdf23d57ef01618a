/*
 * Immutable snapshot of an item request for display, built from raw values by Create or from the
 * domain object by From. In From, the contribution count is the length of the contribution list,
 * and LockContribute is set when the logged user has already contributed. A new contribution, a
 * lock or completion each returns a new copy instead of changing the instance, so existing
 * references keep their old values. Status queries delegate to ItemRequestStatus.
 */
using System.Linq;
using ItemRequests.Core.Domain;


namespace ItemRequests.Presentation.Model
{
    public class ItemRequestView
    {
        public static ItemRequestView Create(string id, string itemId, string requesterId, string requesterName, int currContributions, int maxContributions, long creationdate, ItemRequestStatus state, string tag)
        {
            // LockContribute is not set here and stays false.
            var itemRequest = new ItemRequestView
            {
                Id = id,
                ItemId = itemId,
                RequesterId = requesterId,
                RequesterName = requesterName,
                CurrentContributions = currContributions,
                MaxContributions = maxContributions,
                Status = state,
                CreationDate = creationdate,
                Tag = tag
            };
            return itemRequest;
        }

        public static ItemRequestView From(ItemRequest itemRequest, string loggedUserId)
        {
            return new ItemRequestView
            {
                Id = itemRequest.Id,
                Status = itemRequest.Status,
                RequesterId = itemRequest.Requester,
                ItemId = itemRequest.ItemId,
                CreationDate = itemRequest.CreatedAt,
                CurrentContributions = itemRequest.Contributions.Count,
                MaxContributions = itemRequest.MaxContributions,
                RequesterName = itemRequest.RequesterName,
                LockContribute = itemRequest.Contributions.Any(c => c.IsUser(loggedUserId)),
                Tag = itemRequest.Tag
            }; 
        }

        public string Id { get; private set; }
        public ItemRequestStatus Status { get; private set; }
        public string RequesterName { get; private set; }
        public string RequesterId { get; private set; }
        public int CurrentContributions { get; private set; }
        public int MaxContributions { get; private set; }
        public bool LockContribute { get; private set; }
        public long CreationDate { get; private set; }
        public string ItemId { get; private set; }
        public string Tag { get; private set; }


        public bool IsRequester(string userId)
        {
            return RequesterId.Equals(userId);
        }

        public bool CanContribute(string userId)
        {
            // A requester never contributes to their own request, and a locked view never accepts
            // more contributions.
            return !IsRequester(userId) && !LockContribute;
        }

        public bool IsCompleted()
        {
            return Status.IsCompleted();
        }

        public bool IsActive()
        {
            return Status.IsActive();
        }

        public bool IsCancelled()
        {
            return Status.IsCancelled();
        }

        public override string ToString()
        {
            // Includes only the id, creation date and item id.
            return string.Format("Id: {0}, CreationDate: {1}, ItemId: {2}", Id, CreationDate, ItemId);
        }

        public ItemRequestView IncrementContributions()
        {
            // Example: with 4 of 5 contributions and an active status, the copy has 5 and becomes
            // Completed; with 4 of 6 it keeps its status. Only an exact match with
            // MaxContributions completes the request, and a request that is not active keeps its
            // status.
            var incremetedCount = CurrentContributions + 1;
            var newStatus = Status;
            if (incremetedCount.Equals(MaxContributions) && IsActive())
            {
                newStatus = ItemRequestStatus.Completed;
            }
            return new ItemRequestView
            {
                Id = Id,
                Status = newStatus,
                RequesterId = RequesterId,
                ItemId = ItemId,
                CreationDate = CreationDate,
                CurrentContributions = incremetedCount,
                MaxContributions = MaxContributions,
                RequesterName = RequesterName,
                LockContribute = LockContribute,
                Tag = Tag
            };               
        }

        public ItemRequestView LockContribution()
        {
            // Copy that keeps every field except LockContribute, which is forced to true.
            return new ItemRequestView
            {
                Id = Id,
                Status = Status,
                RequesterId = RequesterId,
                ItemId = ItemId,
                CreationDate = CreationDate,
                CurrentContributions = CurrentContributions,
                MaxContributions = MaxContributions,
                RequesterName = RequesterName,
                LockContribute = true,
                Tag = Tag
            };
        }
        
        public ItemRequestView ToCompleted()
        {
            // Copy marked Completed whatever the contribution counts are.
            return new ItemRequestView
            {
                Id = Id,
                Status = ItemRequestStatus.Completed,
                RequesterId = RequesterId,
                ItemId = ItemId,
                CreationDate = CreationDate,
                CurrentContributions = CurrentContributions,
                MaxContributions = MaxContributions,
                RequesterName = RequesterName,
                LockContribute = LockContribute,
                Tag = Tag
            };            
        }
    }
}
