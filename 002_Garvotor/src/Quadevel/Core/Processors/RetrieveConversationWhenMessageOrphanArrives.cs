/*
 * Asks the ConversationService for a conversation when a new message arrives for a conversation id
 * that the repository does not hold. Each new-message event is reduced to its conversation id and
 * paired with the Exists answer. Only ids reported absent are requested.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using UniRx;
using Quadevel.Core.Actions;

namespace Quadevel.Core.Processors
{
  public class RetrieveConversationWhenMessageOrphanArrives : Startable
  {

    private readonly IObservable<MessageEvent> messageObservable;
    private readonly IConversationRepository conversationRepository;
    private readonly ConversationService conversationService;

    public RetrieveConversationWhenMessageOrphanArrives(IObservable<MessageEvent> messageObservable, IConversationRepository conversationRepository, ConversationService conversationService)
    {
      this.messageObservable = messageObservable;
      this.conversationRepository = conversationRepository;
      this.conversationService = conversationService;
    }

    public Stopable Start()
    {
      return new Stopable(
        messageObservable.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
          .Where((MessageEvent e) => e.IsFromNewMessage())
          .Select((MessageEvent e) => e.GetMessage().ConversationId)
          .SelectMany((string id) => conversationRepository.Exists(id), (string id, bool exists) => Tuple.Create(id, exists))
          .Where((Tuple<string, bool> tuple) => !tuple.Item2)
          .Subscribe((Tuple<string, bool> tuple) => conversationService.RequestConversation(tuple.Item1))
      );
    }
  }
}
