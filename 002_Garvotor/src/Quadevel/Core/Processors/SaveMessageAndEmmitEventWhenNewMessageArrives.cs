/*
 * Stores each incoming message and announces it on the message event subject as a new-message
 * event. A message is first marked read if the logged user has already read or sent a newer
 * message in the same conversation. This keeps late-arriving older messages from showing as
 * unread.
 */
using Quadevel.Core.Domain.Messages;
using System.Linq;
using UniRx;
using Functional.Maybe;
using Quadevel.Core.Actions;
using Quadevel.Core.Configurations;

namespace Quadevel.Core.Processors
{
  public class SaveMessageAndEmmitEventWhenNewMessageArrives : Startable
  {

    private readonly IObservable<Message> messagesObservable;
    private readonly MessageRepository messageRepository;
    private readonly Subject<MessageEvent> messagesEventSubject;

    public SaveMessageAndEmmitEventWhenNewMessageArrives(IObservable<Message> messagesObservable, MessageRepository messageRepository, Subject<MessageEvent> messagesEventSubject)
    {
      this.messagesObservable = messagesObservable;
      this.messageRepository = messageRepository;
      this.messagesEventSubject = messagesEventSubject;
    }

    public Stopable Start()
    {
      return new Stopable(
        messagesObservable.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
            .Select(MarkAsReadIfNeeded)
            .Subscribe(message =>
            {
              // Put runs before OnNext, so listeners of the event find the message already stored.
              messageRepository.Put(message);
              messagesEventSubject.OnNext(MessageEvent.CreateEventForNewMessage(message));
            })
      );
    }

    private Message MarkAsReadIfNeeded(Message message)
    {
      string loggedUser = Configuration.GetLoggedUser();
      // Example: the newest message the user read or sent has CreatedAt 200. An incoming message
      // with CreatedAt 150, unread by the user and sent by someone else, is marked read. With
      // CreatedAt 250, or with no such message in the conversation, it is returned unchanged.
      return GetNewestMessageRead(message.ConversationId)
        .Where(_ => !message.ReadAt.ContainsKey(loggedUser) && !message.WasSentBy(loggedUser))
        .Where(newestMessageRead => newestMessageRead.CreatedAt > message.CreatedAt)
        .SelectOrElse(_ => message.MarkAsRead(), () => message);
    }

    private Maybe<Message> GetNewestMessageRead(string conversationId)
    {
      string loggedUser = Configuration.GetLoggedUser();
      // Every message of the conversation is loaded and sorted in memory. Messages the user sent
      // count as read.
      return messageRepository.FindAllByConversationId(conversationId)
        .Where(m => m.ReadAt.ContainsKey(loggedUser) || m.WasSentBy(loggedUser))
        .OrderByDescending(m => m.CreatedAt)
        .FirstOrDefault()
        .ToMaybe();
    }
  }
}
