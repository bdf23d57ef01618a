/*
 * Implements MatchRequestService on top of MessagesService. Each of the three commands wraps a
 * clan id in its DTO, sends it, and reduces the reply to a Unit observable, so callers only learn
 * about completion or error. Each of the three Get…Observable methods subscribes to one server
 * event type by its string name and maps every incoming DTO to its domain event through that
 * event's From factory. The class keeps no state of its own beyond the injected messages service.
 */
using System;
using Almenix.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.MatchRequests.Dtos;
using UniRx;

namespace Almenix.Core.Infrastructure.MatchRequests
{
    public class MatchRequestWebService : MatchRequestService
    {
        private readonly MessagesService messagesService;

        public MatchRequestWebService(MessagesService messagesService)
        {
            this.messagesService = messagesService;
        }

        
        
        public IObservable<Unit> CreateMatchRequest(string clanId)
        {
            // The reply is requested as object and then discarded by AsUnitObservable, so any
            // response body is never inspected here.
            return messagesService.Send<object>(CreateMatchRequestDTO.With(clanId)).AsUnitObservable();
        }
        
        public IObservable<Unit> SendAcceptMatchRequest(string clanId)
        {
            return messagesService.Send<object>(MatchRequestAcceptedDTO.With(clanId)).AsUnitObservable();        }
        
        public IObservable<Unit> CancelMatchRequest(string clanId)
        {
           return messagesService.Send<object>(CancelMatchRequestDTO.With(clanId)).AsUnitObservable();
        }

        public IObservable<MatchRequestCreatedEvent> GetMatchRequestCreatedObservable()
        {
            // The string must equal the event type name as it arrives from the server. The
            // explicit Func cast resolves the method group to the one-argument Select overload.
            return messagesService.ObserveEvents<MatchRequestCreatedEvent.MatchRequestCreatedDTO>("matchRequestCreated")
                .Select((System.Func<MatchRequestCreatedEvent.MatchRequestCreatedDTO, MatchRequestCreatedEvent>) ToMatchRequestCreatedMessage);
        }

        public IObservable<MatchRequestAcceptedEvent> GetMatchRequestAcceptedObservable()
        {
            // The "matchRequestAccepted" events are mapped the same way, through
            // MatchRequestAcceptedEvent.From.
            return messagesService.ObserveEvents<MatchRequestAcceptedEvent.MatchRequestAcceptedDto>("matchRequestAccepted")
                .Select((System.Func<MatchRequestAcceptedEvent.MatchRequestAcceptedDto, MatchRequestAcceptedEvent>) ToMatchRequestAcceptedMessage);
        }

        public IObservable<MatchRequestCancelledEvent> GetMatchRequestCancelledObservable()
        {
            // The "matchRequestCancelled" events go through the same pattern, with
            // MatchRequestCancelledEvent.From as the mapper.
            return messagesService.ObserveEvents<MatchRequestCancelledEvent.MatchRequestCancelledDto>("matchRequestCancelled")
                .Select((Func<MatchRequestCancelledEvent.MatchRequestCancelledDto, MatchRequestCancelledEvent>) ToMatchRequestCancelledMessage);
        }
        
        private  static MatchRequestCreatedEvent ToMatchRequestCreatedMessage(MatchRequestCreatedEvent.MatchRequestCreatedDTO message) {
            return MatchRequestCreatedEvent.From(message);
        }

        private static MatchRequestAcceptedEvent ToMatchRequestAcceptedMessage(MatchRequestAcceptedEvent.MatchRequestAcceptedDto message) {
            return MatchRequestAcceptedEvent.From(message);
        }
        
        private  MatchRequestCancelledEvent ToMatchRequestCancelledMessage(MatchRequestCancelledEvent.MatchRequestCancelledDto message) {
            return MatchRequestCancelledEvent.From(message);
        }
    }
}
