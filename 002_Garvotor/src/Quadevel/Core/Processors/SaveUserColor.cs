/*
 * Gives each participant of a group conversation a lasting color index when a participants-updated
 * event arrives. A per-conversation counter is increased for each participant without a saved
 * index. The counter value modulo the number of configured user name colors is then saved under a
 * key built from the contact and conversation ids.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Presentation.Chat.Repositories;
using UniRx;
using System.Linq;
using System;
using Quadevel.Core.Actions;
using Quadevel.Presentation.Styles;

namespace Quadevel.Core.Processors
{
  
  public class SaveUserColor : Startable
  {

    private readonly IObservable<ConversationEvent> conversationEventObservable;
    private readonly ColorIndexRepository repository;

    public SaveUserColor(ColorIndexRepository repository, IObservable<ConversationEvent> conversationEventObservable)
    {
      this.repository = repository;
      this.conversationEventObservable = conversationEventObservable;
    }

    public Stopable Start()
    {
      return new Stopable(
        conversationEventObservable.Where((ConversationEvent e) => e.IsParticipantsUpdated())
          .Select((ConversationEvent e) => e.GetConversation())
          .Where((Conversation conv) => conv.IsGroup())
          .SelectMany((Conversation conv) => conv.Participants.ToList().ToObservable())
          .SelectMany(ObserveParticipant)
          .Subscribe()
      );
    }

    private IObservable<Unit> ObserveParticipant(Participant participant)
    {
      // A null participant completes at once without touching the repository.
      if (participant == null) return Observable.ReturnUnit();
      string id = participant.GetContactId() + "-" + participant.GetConversationId() + "-Id";
      // Example: with 5 colors, a counter that reaches 7 stores index 2. Participants whose key
      // already exists emit nothing, so the counter advances only for new ones.
      return repository.HasKey(id)
        .Where(value => !value)
        .SelectMany(_ => repository.Increase(participant.GetConversationId() + "-LastIndex"))
        .Zip(
          ChatStyler.LoadStylesInfo(),
          (index, styleInfo) => index % styleInfo.userNameColors.Count
        )
        .SelectMany(index => repository.Save(id, index))
        .AsUnitObservable();
    }
  }
}
