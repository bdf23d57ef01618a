/*
 * Defines the outgoing message payloads and the listeners that turn server events from
 * MessagesService into domain data. The item-request listener maps each "itemRequestUpdated" batch
 * to ItemRequest objects. It turns each relative remaining time into an absolute expiry and marks
 * active requests with no time left as expired. The timer listener passes
 * "remainingTimeToNextItemRequestCreation" events through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Utils;
using UniRx;
using UnityEngine;

namespace ItemRequests.Core.Infrastructure.Message
{
    [Serializable]
    public class ItemRequestCreate : Message
    {
        public string itemId;
        public string[] requestees;
        public string tag;

        public static ItemRequestCreate From(string itemId, string[] requestees, string tag) {
            return new ItemRequestCreate { itemId = itemId, requestees = requestees, tag = tag};
        }
        
        public override string GetType() {
            return "createItemRequest";
        }
    }
    
    [Serializable]
    public class ItemRequestContribution : Message
    {
        public string itemRequestId;

        public ItemRequestContribution(string itemRequestId) {
            this.itemRequestId = itemRequestId;
        }
        
        public override string GetType() {
            return "createItemRequestContribution";
        }
    }

    [Serializable]
    public abstract class Message
    {
        /// <summary>
        /// This is declared without override, so code holding a Message or subclass reference gets
        /// this wire type string. Code holding an object reference still gets the runtime Type.
        /// </summary>
        public abstract string GetType();
    }

    public class ListenItemRequestMessagesService : ListenItemRequestService
    {
        private readonly MessagesService messagesService;

        public ListenItemRequestMessagesService(MessagesService messagesService) {
            this.messagesService = messagesService;
        }

        public IObservable<IList<ItemRequest>> GetItemRequestUpdates() {
            return messagesService
                .ObserveEvents<ItemRequestUpdatesDto>("itemRequestUpdated")
                .Select(dto => 
                    dto.list
                        .Select(ToItemRequest)
                        .ToList() as IList<ItemRequest>);
        }
        
        private static ItemRequest ToItemRequest(ItemRequestDto dto) {
            // remainingTime is added as milliseconds to the current time at conversion, so the
            // expiry is fixed when the event is mapped, not when the request was created.
            return new ItemRequest(dto.id, dto.requester, dto.requesterName, dto.itemId, dto.createdAt, 
                ParseContributions(dto), dto.maxContributions, GetItemRequestStatus(dto), DateTimeHelper.Now().AddMilliseconds(dto.remainingTime), dto.tag);
        }

        /// <summary>
        /// Example: a status that parses to Active with remainingTime 0 or below becomes Expired,
        /// while with 5000 it stays Active. Other statuses are left as parsed.
        /// </summary>
        private static ItemRequestStatus GetItemRequestStatus(ItemRequestDto dto)
        {
            var status = dto.status.ToItemRequestStatus();
            if (ItemRequestStatus.Active.Equals(status) && dto.remainingTime <= 0) {
                status = ItemRequestStatus.Expired;
            }
            return status;
        }

        private static List<Contribution> ParseContributions(ItemRequestDto dto) {
            // dto.contributions must not be null, because Select on null throws.
            return dto.contributions.Select(contributionDto => contributionDto.ToDomainContribution()).ToList();
        }
    }
    
    public class ListenTimeToNextItemRequestCreationServiceMessagesService : ListenTimeToNextItemRequestCreationService
    {
        private readonly MessagesService messagesService;
        
        public ListenTimeToNextItemRequestCreationServiceMessagesService(MessagesService messagesService) {
            this.messagesService = messagesService;
        }

        public IObservable<TimeToNextItemRequestDto> GetTimeToNextItemRequestCreation() {
            return messagesService.ObserveEvents<TimeToNextItemRequestDto>("remainingTimeToNextItemRequestCreation");
        }
    }
}
