/*
 * Drives a chat room screen: it loads one conversation's first page of messages, keeps the view
 * and a MessagesPresenter in step with live message, event, contact and chat-state streams, and
 * tidies up when the user leaves. Initialize (or a caller with the result of
 * InitializeWithConversationId) sets the shared _conversation, and every later step reads it, so
 * it must come first. Page loads map stored messages to MessageView items, then merge and sort
 * them with event separators and custom items before handing them to the MessagesPresenter. Stream
 * work is subscribed on the async scheduler and observed on _mainThread before touching the view.
 * The subscriptions are held until DisposeSubscriptions or OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Actions;
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Actions.Events;
using Quadevel.Core.Actions.Messages;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.ChatStates;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.FeatureToggles;
using Quadevel.Core.Infrastructure.Conversations;
using Quadevel.Core.Infrastructure.Conversations.xmpp;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Infrastructure.Messages.Events.Params;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Core.Utils;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View;
using Quadevel.Presentation.Chat.View.Items;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Views.Recyclers.Chat;
using Functional.Maybe;
using Quadevel.Ubiety.Infrastructure.Stanzas.Iqs.Messages;
using UnityEngine;
using UniRx;

namespace Quadevel.Presentation.Chat.Presenter
{
    public class ChatRoomScreenPresenter
    {
        /// <summary>
        /// Minimum gap passed to TimeHandler between two older-page requests, checked against
        /// _lastPageCall in CanAskForANewPage.
        /// </summary>
        private const float AskPageWindow = 0.5f;
        /// <summary>
        /// Limit for InitializeWithConversationId; after 5000 ms with no value the Timeout operator
        /// errors the stream.
        /// </summary>
        private const int TimeOutWaintingConversationInMilliseconds = 5000;
        private readonly Core.Actions.Messages.SendMessage _sendMessage;
        private readonly MessagesPresenter _messagesPresenter;
        /// <summary>
        /// Nothing until Initialize runs; every public action is a no-op while it stays empty, and
        /// SubscribeToConversationUpdates swaps in fresh models later.
        /// </summary>
        private Maybe<ConversationViewModel> _conversation = Maybe<ConversationViewModel>.Nothing;
        private readonly ChatRoomView _view;
        private readonly IFuncObservable<string, ChatStateDate> _getChatStateForCurrentConversation;
        private readonly IChatStateService _chatStateService;
        private readonly MarkConversationAsRead _markConversationAsRead;
        private readonly TimeHandler _timeHandler;
        private readonly GetDraftByConversationId _getDraftByConversationId;
        private readonly SaveDraftByConversationId _saveDraftByConversationId;
        private readonly IScheduler _mainThread;
        private readonly ChatListComparer _chatListComparer = new ChatListComparer();
        private readonly IContactService _contactService;
        private readonly IObservable<Contact> _contactObservable;
        private readonly IObservable<MessageEvent> _messagesEventObservable;
        private readonly IObservable<Event> _eventObservable;
        private readonly IObservable<ConversationEvent> _conversationEventObservable;
        private readonly GetAproximatedLastSeen _getAproximatedLastSeen;
        private readonly GetConversationNextPage _getConversationNextPage;
        private readonly GetConversationFirstPage _getConversationFirstPage;
        private readonly IQuadeVelEvents _quadeVelEvents;
        private readonly DeleteSingleConversationIfEmpty _deleteSingleConversationIfEmpty;
        private readonly GetConversationViewModel _getConversationViewModel;
        private readonly EventSeparatorBuilder _eventSeparatorBuilder;
        private readonly GetEventsForPage _getEventsForPage;
        private readonly GetConversationSize _getConversationSize;
        private readonly ConnectionService _connectionService;
        private readonly MapMessageView _mapMessageView;
        private readonly OpenUserProfile _openUserProfile;
        private readonly IObservable<CustomMessage> _customMessagesObservable;
        private readonly GetCustomMessages _getCustomMessages;
        private readonly CanAskMorePages _canAskMorePages;
        private readonly FeatureToggle _featureToggles;
        /// <summary>
        /// Built in AddSubscriptions only when a conversation is present, so it can still be null
        /// at disposal; the Dispose helper skips nulls.
        /// </summary>
        private CompositeDisposable _disposables;
        /// <summary>
        /// Held apart from _disposables because the first page loads before AddSubscriptions builds
        /// that set.
        /// </summary>
        private IDisposable _loadPageSubscription;
        /// <summary>
        /// Time of the last older-page request; starts at 0, so the first request depends only on
        /// TimeHandler's check.
        /// </summary>
        private float _lastPageCall;

        public ChatRoomScreenPresenter(ChatRoomView view, MessagesPresenter messagesPresenter, Core.Actions.Messages.SendMessage sendMessage, IFuncObservable<string, ChatStateDate> getChatStateForCurrentConversation, IChatStateService chatStateService, MarkConversationAsRead markConversationAsRead, GetDraftByConversationId getDraftByConversationId, SaveDraftByConversationId saveDraftByConversationId, TimeHandler timeHandler, IScheduler mainThread, IObservable<Contact> contactObservable, IObservable<MessageEvent> messagesEventObservable, IObservable<ConversationEvent> conversationEventObservable, GetAproximatedLastSeen getAproximatedLastSeen, GetConversationNextPage getConversationNextPage, GetConversationFirstPage getConversationFirstPage, IQuadeVelEvents quadeVelEvents, DeleteSingleConversationIfEmpty deleteSingleConversationIfEmpty, GetConversationViewModel getConversationViewModel, IObservable<Event> eventObservable, EventSeparatorBuilder eventSeparatorBuilder, GetEventsForPage getEventsForPage, GetConversationSize getConversationSize, ConnectionService connectionService, MapMessageView mapMessageView, OpenUserProfile openUserProfile, CanAskMorePages canAskMorePages, FeatureToggle featureToggles, IObservable<CustomMessage> customMessagesObservable, GetCustomMessages getCustomMessages)
        {
            _markConversationAsRead = markConversationAsRead;
            _chatStateService = chatStateService;
            _getChatStateForCurrentConversation = getChatStateForCurrentConversation;
            _view = view;
            _messagesPresenter = messagesPresenter;
            _sendMessage = sendMessage;
            _timeHandler = timeHandler;
            _getDraftByConversationId = getDraftByConversationId;
            _saveDraftByConversationId = saveDraftByConversationId;
            _mainThread = mainThread;
            _contactObservable = contactObservable;
            _messagesEventObservable = messagesEventObservable;
            _conversationEventObservable = conversationEventObservable;
            _getAproximatedLastSeen = getAproximatedLastSeen;
            _getConversationNextPage = getConversationNextPage;
            _getConversationFirstPage = getConversationFirstPage;
            _quadeVelEvents = quadeVelEvents;
            _deleteSingleConversationIfEmpty = deleteSingleConversationIfEmpty;
            _getConversationViewModel = getConversationViewModel;
            _eventObservable = eventObservable;
            _eventSeparatorBuilder = eventSeparatorBuilder;
            _getEventsForPage = getEventsForPage;
            _getConversationSize = getConversationSize;
            _connectionService = connectionService;
            _mapMessageView = mapMessageView;
            _openUserProfile = openUserProfile;
            _canAskMorePages = canAskMorePages;
            _featureToggles = featureToggles;
            _customMessagesObservable = customMessagesObservable;
            _getCustomMessages = getCustomMessages;
        }

        /// <summary>
        /// Order matters: _conversation is set first because group mode, contacts and every
        /// subscription read it, and group mode is switched on before the first page is rendered.
        /// </summary>
        public void Initialize(ConversationViewModel conv)
        {
            _conversation = conv.ToMaybe();
            _conversation.Where(con => con.IsGroup()).Do(con => _messagesPresenter.AsGroupMode());
            _view.SetTitle(conv.Name);
            LoadFirstConversationPage();
            InitializeContacts();
            InitializeAvatar(conv);
            AddSubscriptions();
        }

        /// <summary>
        /// A pinned conversation takes precedence over the single-user avatar; a group that is not
        /// pinned gets no avatar from here.
        /// </summary>
        private void InitializeAvatar(ConversationViewModel conv)
        {
            if (conv.IsPinned)
            {
                _view.RenderPinnedConversationAvatar(conv.Id);
            }
            else if (conv.IsSingle())
            {
                RenderUserAvatar(conv);
            }
        }

        private void RenderUserAvatar(ConversationViewModel model)
        {
            // When no interlocutor other than the logged user is found, the Maybe is empty and
            // nothing is rendered.
            model.GetInterlocutor(Configuration.GetLoggedUser())
                .Select(participant =>
                {
                    return new ContactInfo(participant.GetContactId(), participant.GetName());
                })
                .Do(interlocutor =>
                {
                    _view.RenderUserAvatar(interlocutor);
                });
        }

        /// <summary>
        /// Only single conversations show a contact and last-seen text; for groups or a missing
        /// interlocutor the view is left untouched.
        /// </summary>
        private void InitializeContacts()
        {
            _conversation
                .Where(conv => conv.IsSingle())
                .SelectMaybe(conv =>
                {
                    return conv.GetInterlocutor(Configuration.GetLoggedUser())
                        .Select(p => p.GetContact())
                        .Do(contact =>
                        {
                            // Last seen is an approximation worked out from the conversation id
                            // and the contact, and is later overwritten by Paused or Inactive chat
                            // states in UpdateComposingInView.
                            _view.SetLastSeen(_getAproximatedLastSeen.Execute(conv.Id, contact));
                            _view.UpdateContact(contact);
                        });
                });
        }

        private void AddSubscriptions()
        {
            // Each listed subscription is scoped to this conversation's id, and the whole set is
            // released together through DisposeSubscriptions.
            _conversation
                .Do(conv =>
                {
                    _disposables = new CompositeDisposable
                    {
                        SubscribeToConversationDeletions(conv.Id),
                        SubscribeToMessageChanges(conv.Id),
                        SubscribeToConversationUpdates(conv.Id),
                        SubscribeToNewMessages(conv.Id),
                        SubscribeToUserMessages(conv.Id),
                        SubscribeToMessageRemoteIdChanges(conv.Id),
                        SubscribeToChatStates(conv.Id),
                        SubscribeToMessagesDeleted(),
                        SubscribeToGetConversationDraft(conv.Id),
                        SubscribeContactChanges(),
                        SubscribeToConversationEvents(conv.Id),
                        SubscribeToConversationRemoved(conv.Id),
                        SubscribeToNewCustomItems(conv.Id)
                    };
                });
        }

        /// <summary>
        /// Only chat events for this conversation are turned into separators; each separator the
        /// builder emits is appended live through AddNewEvent.
        /// </summary>
        private IDisposable SubscribeToConversationEvents(string id)
        {
            return _eventObservable
                .Where(e => e.IsChatEvent() && e.ConversationId.Equals(id))
                .SelectMany(e => _eventSeparatorBuilder.Execute(e, id))
                .Subscribe(eventViewModel => { _messagesPresenter.AddNewEvent(eventViewModel); });
        }

        /// <summary>
        /// Filters removal events down to those naming the logged user as target in this
        /// conversation, and only while the "chat-single" toggle is on.
        /// </summary>
        private IDisposable SubscribeToConversationRemoved(string id)
        {
            return _eventObservable
                .Where(e => e.IsFromUserNeedsToBeRemoved())
                .Where(e => e.ConversationId.Equals(id))
                .Select(e => e.GetData())
                .Cast<EventData, RemovedUserEventData>()
                .Where(data => data.TargetUser.Equals(Configuration.GetLoggedUser()))
                .Where(_ => _featureToggles.IsEnabled("chat-single"))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(data =>
                {
                });
        }

        /// <summary>
        /// An empty first page shows the top message and hides loading itself, because no AddPage
        /// call follows; otherwise the top message is hidden and the items are added.
        /// </summary>
        private void LoadFirstConversationPage()
        {
            _conversation.Do(conv =>
            {
                _loadPageSubscription = GetMessagesForFirstPage(conv.Id)
                    .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .ObserveOn(_mainThread)
                    .Subscribe(items =>
                    {
                        if (items.Count == 0)
                        {
                            _view.ShowTopMessage();
                            _view.HideLoading();
                        }
                        else
                        {
                            _view.HideTopMessage();
                            _messagesPresenter.AddPage(items.ToList());
                        }
                    });
            });
        }

        /// <summary>
        /// Each stored message is mapped one by one and ToList gathers them back after all mappings
        /// complete, so the page is delivered as one batch to the merge step.
        /// </summary>
        private IObservable<List<ChatItem>> GetMessagesForFirstPage(string id)
        {
            return _getConversationFirstPage.Execute(id)
                .SelectMany(a => a.ToObservable())
                .SelectMany(message => _mapMessageView.Execute(message))
                .Cast<MessageView, ChatItem>()
                .ToList()
                .SelectMany(chatItems => MergeWithEventsAndCustomMessages(chatItems as List<ChatItem>, id));
        }

        /// <summary>
        /// First-page overload: events and custom messages are fetched by conversation id alone,
        /// with no date bound.
        /// </summary>
        private IObservable<List<ChatItem>> MergeWithEventsAndCustomMessages(List<ChatItem> chatItems, string id)
        {
            return MergeWithEventsAndCustomMessages(chatItems, id, _getEventsForPage.Execute(id), _getCustomMessages.Execute(id));
        }

        /// <summary>
        /// Older-page overload: events and custom messages are fetched relative to the given date,
        /// which AskForANewPage takes from the oldest visible item.
        /// </summary>
        private IObservable<List<ChatItem>> MergeWithEventsAndCustomMessages(List<ChatItem> chatItems, string id, long date)
        {
            return MergeWithEventsAndCustomMessages(chatItems, id, _getEventsForPage.Execute(id, date), _getCustomMessages.Execute(id, date));
        }

        /// <summary>
        /// The captured merge list is filled in two steps, event separators first and then custom
        /// items, before one sort; pageCustomMessages is only subscribed after separators are
        /// built, since the SelectMany ignores its input and reuses the list.
        /// </summary>
        private IObservable<List<ChatItem>> MergeWithEventsAndCustomMessages(IEnumerable<ChatItem> chatItems, string conversationId, IObservable<List<Event>> pageEvents, IObservable<List<CustomMessage>> pageCustomMessages)
        {
            var merge = new List<ChatItem>(chatItems);
            return pageEvents
                .SelectMany(eList => BuildEventSeparators(conversationId, eList))
                .Select(events =>
                {
                    merge.AddRange(events);
                    return merge;
                })
                .SelectMany(a => pageCustomMessages)
                .Select(BuildCustomItems)
                .Select(customItems =>
                {
                    merge.AddRange(customItems);
                    // Sorting with CreatedAtGreaterThan interleaves messages, separators and
                    // custom items by creation time before the list is cut.
                    merge.Sort(MessageRepositoryUtils.CreatedAtGreaterThan);
                    // The cut keeps at least a page worth of items but never drops past the first
                    // message; Math.Min stops GetRange from reading beyond the list, so a 10-item
                    // merge with page size 20 returns all 10.
                    return merge.GetRange(0, Math.Min(merge.Count, GetChatItemNeeded(merge)));
                })
                .SelectMany(l => SetContentToCustomItems(l));
        }

        /// <summary>
        /// Custom items get their content filled on _mainThread because the view is updated; the
        /// same list is then passed on unchanged.
        /// </summary>
        private IObservable<List<ChatItem>> SetContentToCustomItems(List<ChatItem> result)
        {
            return Observable.Start(() =>
            {
                result
                    .Where(chatItem => chatItem is CustomItem)
                    .Cast<CustomItem>()
                    .ForEach(customItem =>
                    {
                        _view.UpdateCustomItemContent(customItem);
                    });
                return result;
            }, _mainThread);
        }

        /// <summary>
        /// Wraps each custom message in a CustomItem; an empty input yields a new empty list.
        /// </summary>
        private List<ChatItem> BuildCustomItems(List<CustomMessage> customMessages)
        {
            return customMessages.Any() ? customMessages.ConvertAll(model => new CustomItem(model)).Cast<ChatItem>().ToList() : new List<ChatItem>();
        }

        /// <summary>
        /// With no events an empty list is returned at once; otherwise each event goes through the
        /// separator builder and the results are gathered into one list.
        /// </summary>
        private IObservable<List<ChatItem>> BuildEventSeparators(string conversationId, List<Event> list)
        {
            return list.Any() ? list.ToObservable().SelectMany(ev => _eventSeparatorBuilder.Execute(ev, conversationId))
                .Cast<EventSeparator, ChatItem>()
                .ToList()
                .Select(x => x.ToList()) : Observable.Return(new List<ChatItem>());
        }

        /// <summary>
        /// Finds how many leading items to keep: the index of the first MessageView plus one, but
        /// never less than the page size. With page size 20 and the first message at index 24,
        /// Max(25, 20) keeps 25; with the first message at index 3 it keeps 20; with no MessageView
        /// at all it falls back to the page size.
        /// </summary>
        private static int GetChatItemNeeded(IList<ChatItem> chatItems)
        {
            return chatItems.FirstOrDefault(chatItem => chatItem is MessageView)
                .ToMaybe()
                .SelectOrElse(firstMessage => Math.Max(chatItems.IndexOf(firstMessage) + 1, Configuration.GetPageSize()), Configuration.GetPageSize);
        }

        /// <summary>
        /// Sends the view-chat analytics event once the conversation size is known; size &gt; 0
        /// marks whether it has any content, while the other fields come from the model captured at
        /// call time.
        /// </summary>
        private void NotifyViewChatEvent(string referral)
        {
            _conversation.Do(c =>
            {
                _getConversationSize.Execute(c.Id)
                    .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .ObserveOn(_mainThread)
                    .Subscribe(size =>
                    {
                        _quadeVelEvents.OnViewChat(new ViewChatEventParams(referral, c.UnreadMessages, c.ConversationType, c.Id, c.GetTotalMembers(), size > 0, c.LastUpdate));
                    });
            });
        }

        /// <summary>
        /// Replaces the shared _conversation with the updated model, so later sends, drafts and
        /// read marks use the new state as well as the view.
        /// </summary>
        private IDisposable SubscribeToConversationUpdates(string convId)
        {
            return _conversationEventObservable
                .Where(e => e.IsConversationUpdated())
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Select(e => e.GetConversation())
                .Where(c => c.RemoteId.Equals(convId))
                .Select(ConversationViewModel.From)
                .ObserveOn(_mainThread)
                .Subscribe(conv =>
                {
                    _conversation = conv.ToMaybe();
                    _view.UpdateConversation(conv);
                });
        }

        /// <summary>
        /// Each chat state for this conversation is routed to UpdateComposingInView on the main
        /// thread.
        /// </summary>
        private IDisposable SubscribeToChatStates(string remoteId)
        {
            return _getChatStateForCurrentConversation.Execute(remoteId)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(UpdateComposingInView);
        }

        /// <summary>
        /// Contacts not in the current conversation are ignored; a match updates the participant
        /// inside the current model, not the view.
        /// </summary>
        private IDisposable SubscribeContactChanges()
        {
            return _contactObservable.Subscribe(contact =>
            {
                _conversation
                    .Where(conv => conv.ContainsUser(contact.ContactId))
                    .Do(p => UpdateContact(contact));
            });
        }

        private void UpdateContact(Contact contact)
        {
            _conversation
                .Do(c => c.UpdateParticipant(contact));
        }

        /// <summary>
        /// The saved draft for this conversation is pushed into the input via UpdateDraft;
        /// ApplyLeaveChanges writes it back on leave.
        /// </summary>
        private IDisposable SubscribeToGetConversationDraft(string convRemoteId)
        {
            return _getDraftByConversationId.Execute(convRemoteId)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(_view.UpdateDraft);
        }

        /// <summary>
        /// Only permanent deletions of this conversation reset the screen; other deletions pass by.
        /// </summary>
        private IDisposable SubscribeToConversationDeletions(string remoteId)
        {
            return _conversationEventObservable
                .Where(e => e.IsConversationDeleted())
                .Select(e => e.GetConversation())
                .Where(c => c.Permanent && remoteId.Equals(c.RemoteId))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(c => { _view.ResetAndCleanConversation(); });
        }

        /// <summary>
        /// Messages the logged user sends from this device appear through this stream; hiding the
        /// top message covers the case of a conversation that was empty.
        /// </summary>
        private IDisposable SubscribeToUserMessages(string remoteId)
        {
            return _messagesEventObservable
                .Where(@event => @event.IsFromUserMessage())
                .Where(m => m.GetMessage().BelongsTo(remoteId))
                .SelectMany(messageEvent => _mapMessageView.Execute(messageEvent.GetMessage()))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(message =>
                {
                    _view.HideTopMessage();
                    _messagesPresenter.AddNewMessage(message);
                });
        }

        /// <summary>
        /// Incoming messages for this conversation are appended the same way as the user's own,
        /// also clearing the empty-conversation top message.
        /// </summary>
        private IDisposable SubscribeToNewMessages(string remoteId)
        {
            return _messagesEventObservable
                .Where(@event => @event.IsFromNewMessage())
                .Where(m => m.GetMessage().BelongsTo(remoteId))
                .SelectMany(messageEvent => _mapMessageView.Execute(messageEvent.GetMessage()))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(m =>
                {
                    _view.HideTopMessage();
                    _messagesPresenter.AddNewMessage(m);
                });
        }

        /// <summary>
        /// Acks are applied only to messages in this conversation sent by the logged user, letting
        /// the MessagesPresenter update those items.
        /// </summary>
        private IDisposable SubscribeToMessageChanges(string remoteId)
        {
            return _messagesEventObservable
                .Where(@event => @event.IsFromNewAck())
                .Where(m => m.GetMessage().BelongsTo(remoteId))
                .Where(m => m.GetMessage().WasSentBy(Configuration.GetLoggedUser()))
                .SelectMany(@event => _mapMessageView.Execute(@event.GetMessage()))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(_messagesPresenter.UpdateFromAck);
        }

        /// <summary>
        /// Filtering runs after the switch to _mainThread; each custom item gets its content from
        /// the view before it is added, and an item is added only if that observable emits.
        /// </summary>
        private IDisposable SubscribeToNewCustomItems(string remoteId)
        {
            return _customMessagesObservable
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Where(model => model.ConversationId.Equals(remoteId))
                .Select(model => new CustomItem(model))
                .SelectMany(customItem => _view.UpdateCustomItemContentOnMainThread(customItem))
                .Subscribe(_messagesPresenter.AddCustomItem);
        }

        /// <summary>
        /// The result-selector overload of SelectMany pairs the event with its mapped view so the
        /// old id can be read from the event's "TRACKING_ID" extra; the work runs inside that
        /// selector, which is why Subscribe takes no handler.
        /// </summary>
        private IDisposable SubscribeToMessageRemoteIdChanges(string remoteId)
        {
            return _messagesEventObservable
                .Where(messageEvent => messageEvent.IsFromRemoteIdUpdate())
                .Where(m => m.GetMessage().BelongsTo(remoteId))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .SelectMany(messageEvent => _mapMessageView.Execute(messageEvent.GetMessage()).ObserveOn(_mainThread), (e, messageView) =>
                {
                    // OldId is set on the view before ReplaceMessageId, so the presenter can find
                    // the item under its old id.
                    var oldId = messageView.OldId = e.GetExtra("TRACKING_ID");
                    _messagesPresenter.ReplaceMessageId(messageView, oldId);
                    return Unit.Default;
                })
                .Subscribe();
        }

        /// <summary>
        /// Deleted messages are mapped to views and passed to RemoveMessage.
        /// </summary>
        private IDisposable SubscribeToMessagesDeleted()
        {
            return _messagesEventObservable
                .Where(e => e.IsFromDeleteMessage())
                .SelectMany(messageEvent => _mapMessageView.Execute(messageEvent.GetMessage()))
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Subscribe(_messagesPresenter.RemoveMessage);
        }

        /// <summary>
        /// Opens a profile only for single conversations; groups are ignored.
        /// </summary>
        public void OnProfilePressed()
        {
            _conversation.Where(c => c.IsSingle())
                .Do(_openUserProfile.Execute);
        }

        /// <summary>
        /// Sends a composing state for the current conversation id; nothing is sent before
        /// Initialize.
        /// </summary>
        public void SendComposing()
        {
            _conversation
                .Select(c => c.Id)
                .Do(_chatStateService.SendComposing);
        }

        /// <summary>
        /// The text is checked before trimming and sent trimmed, so "  hi " goes out as "hi" while
        /// blank input sends nothing and logs no event.
        /// </summary>
        public void SendMessage(string text)
        {
            _conversation
                .Where(conv => IsMessageValid(text))
                .Do(conv =>
                {
                    _sendMessage.Execute(Message.FromText(text.Trim(), conv.Id, Configuration.GetLoggedUser()));
                    NotifySendMessageEvent(SendMessageEventParams.GetSendTextParam(conv.Id, conv.ConversationType, "chat_tab"));
                });
        }

        /// <summary>
        /// Null, empty and whitespace-only strings such as "   " are all rejected.
        /// </summary>
        private static bool IsMessageValid(string message)
        {
            return !(string.IsNullOrEmpty(message) || message.Trim().Length == 0);
        }

        private void NotifySendMessageEvent(SendMessageEventParams sendMessageEventParams)
        {
            _quadeVelEvents.OnSendMessage(sendMessageEventParams);
        }

        /// <summary>
        /// Releases the subscription set and the first-page load; either may still be null if
        /// Initialize found no conversation or never ran.
        /// </summary>
        public void DisposeSubscriptions()
        {
            Dispose(_disposables, _loadPageSubscription);
        }

        private static void Dispose(params IDisposable[] disposables)
        {
            foreach (var disposable in disposables)
            {
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Calls within the AskPageWindow gap of the previous request are dropped rather than
        /// queued.
        /// </summary>
        public void OnTopReached(ChatItem oldestItem, int messagesSize = 1)
        {
            if (CanAskForANewPage())
            {
                AskForANewPage(oldestItem, messagesSize);
            } 
        }

        /// <summary>
        /// _lastPageCall is stamped before the request starts, so the gap counts from the ask, even
        /// if the page turns out to be empty or fails.
        /// </summary>
        private void AskForANewPage(ChatItem oldestItem, int messagesSize)
        {
            _view.NextPageRequested();
            _lastPageCall = _timeHandler.Time();

            _conversation.Do(conv =>
            {
                // CanAskMorePages gates the fetch; the next page is keyed by the oldest visible
                // item's id, and an empty result is filtered out so AddPage is never called with
                // nothing.
                _canAskMorePages.Execute(conv.Id, oldestItem.Id)
                    .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .SelectMany(a => _getConversationNextPage.Execute(conv.Id, oldestItem.Id, messagesSize))
                    .SelectMany(a => a.ToObservable())
                    .SelectMany(message => _mapMessageView.Execute(message))
                    .Cast<MessageView, ChatItem>()
                    .ToList()
                    .Where(chatItems => chatItems.Count > 0)
                    .SelectMany(chatItems => MergeWithEventsAndCustomMessages(chatItems as List<ChatItem>, conv.Id, oldestItem.GetDate()))
                    .ObserveOn(_mainThread)
                    .Subscribe(items => _messagesPresenter.AddPage(items));
            });
        }

        /// <summary>
        /// Delegates the timing rule to TimeHandler, comparing the last request time against the
        /// AskPageWindow of 0.5.
        /// </summary>
        private bool CanAskForANewPage()
        {
            return _timeHandler.ElpasedTime(_lastPageCall, AskPageWindow);
        }

        /// <summary>
        /// Returns the text "ConnectionState= " followed by the connection state.
        /// </summary>
        public string GetQuadeVelConnectionState()
        {
            return string.Concat("ConnectionState= ", _connectionService.GetConnectionState());
        }

        /// <summary>
        /// Only a change to visible matters; when the MessagesPresenter also reports the view as
        /// visible and a conversation is set, the conversation is marked read.
        /// </summary>
        public void NewestItemVisibleChange(bool newValue)
        {
            if (!newValue)
            {
                return;
            }

            _messagesPresenter.IsViewVisible()
                .Where(isVisible => isVisible && _conversation.IsSomething())
                .SelectMany(_ => _markConversationAsRead.Execute(_conversation.Value.Id))
                .Subscribe();
        }

        /// <summary>
        /// Paused and Inactive both show the date that came with the state as last seen; any other
        /// state value leaves the view unchanged.
        /// </summary>
        private void UpdateComposingInView(ChatStateDate chatStateDate)
        {
            switch (chatStateDate.ChatState)
            {
                case ChatState.Composing:
                    _view.ChatComposing();
                    break;
                case ChatState.Paused:
                case ChatState.Inactive:
                    _view.SetLastSeen(chatStateDate.Date);
                    break;
                case ChatState.Active:
                    _view.ChatActive();
                    break;
            }
        }

        /// <summary>
        /// Loading is shown at once, but the lookup runs only when the returned stream is
        /// subscribed. The timeout event is logged for any error reaching DoOnError, including the
        /// Timeout, and the error still reaches the subscriber.
        /// </summary>
        public IObservable<ConversationViewModel> InitializeWithConversationId(string conversationId)
        {
            _view.ShowLoading();

            return _getConversationViewModel
                .Execute(conversationId)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .ObserveOn(_mainThread)
                .Timeout(TimeSpan.FromMilliseconds(TimeOutWaintingConversationInMilliseconds))
                .DoOnError(_ =>
                {
                    _quadeVelEvents.OnWaitingConversationTimeOut(WaitingConnectionEventParams.From(conversationId));
                });
        }

        /// <summary>
        /// The view is killed only after the leave steps emit, and on Scheduler.MainThread; with no
        /// conversation ApplyLeaveChanges emits at once.
        /// </summary>
        public void OnButtonBackPressed()
        {
            ApplyLeaveChanges()
                .SelectMany(_ => Observable.Start(() => { _view.Kill(); }, Scheduler.MainThread))
                .Subscribe();
        }

        public void OnDestroy()
        {
            DisposeSubscriptions();
        }

        /// <summary>
        /// Runs the same leave steps as going back but keeps the view alive.
        /// </summary>
        public void OnInvisible()
        {
            ApplyLeaveChanges().Subscribe();
        }

        public void OnVisible(string referral)
        {
            NotifyViewChatEvent(referral);
        }

        /// <summary>
        /// The unread separator is removed at once, even before the result is subscribed. The rest
        /// runs in sequence: mark read, save the current input as draft, then delete the single
        /// conversation if it is empty. With no conversation a single Unit is returned so callers
        /// still continue.
        /// </summary>
        private IObservable<Unit> ApplyLeaveChanges()
        {
            _messagesPresenter.RemoveUnreadSeparator();
            return _conversation.SelectOrElse(c => _markConversationAsRead.Execute(c.Id)
                .SelectMany(_ => _saveDraftByConversationId.Execute(c.Id, _view.GetInputText()))
                .SelectMany(_ => _deleteSingleConversationIfEmpty.Execute(c.Id)), Observable.ReturnUnit);
        }
    }
}
