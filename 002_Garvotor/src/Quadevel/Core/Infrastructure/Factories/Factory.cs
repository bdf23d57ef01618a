/*
 * Wires the chat client's objects together through a static registry of shared instances keyed by
 * string. Most Provide and Get methods call GetOrInstanciate, which builds an object on its first
 * request and returns that same object for every later request under the same key. To build an
 * object it first calls the Provide methods for its constructor arguments. A few values are never
 * built here and must be put in with Set beforehand, because Get only returns null for a missing
 * key. Components are linked by shared subjects: for example, NormalMessageStanzaProcessor and
 * UpdateMessageWhenAckArrives are handed the same Subject<Ack>. Flush empties the registry, but
 * not the three subjects held in static fields.
 */
using System;
using System.Collections.Generic;
using Quadevel.Ubiety.Infrastructure.Stanzas.Iqs.Messages;
using Quadevel.Core.Actions;
using Quadevel.Core.Actions.ChatStates;
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Actions.Events;
using Quadevel.Core.Actions.Messages;
using Quadevel.Core.Actions.Connections;
using Quadevel.Core.Actions.Contacts;
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Conversations.Events;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.FeatureToggles;
using Quadevel.Core.Infrastructure.Contacts;
using Quadevel.Core.Infrastructure.Conversations.db;
using Quadevel.Core.Infrastructure.Conversations.xmpp;
using Quadevel.Core.Infrastructure.Conversations.inmemory;
using Quadevel.Core.Infrastructure.Connections;
using Quadevel.Core.Infrastructure.Events;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Infrastructure.XMPP.Queue;
using Quadevel.Core.Processors;
using Quadevel.Core.Utils;
using Quadevel.Presentation.Actions.Conversations;
using Quadevel.Presentation.Actions.Profiles;
using Quadevel.Presentation.Chat.Presenter;
using Quadevel.Presentation.Chat.Repositories;
using Quadevel.Presentation.Chat.View;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Helpers;
using Quadevel.Presentation.Navigators;
using Quadevel.Presentation.Views;
using Quadevel.Presentation.Actions.Conversations.GenericDialog;
using Quadevel.Core.Infrastructure.Conversations;
using Quadevel.Core.Infrastructure.XMPP.Ping;
using Quadevel.Core.Infrastructure.Sync;
using Quadevel.Core.Domain.Sync;
using Ubiety;
using Ubiety.Core;
using Ubiety.Infrastructure;
using Ubiety.Infrastructure.Stanzas;
using Ubiety.States;
using Garvotor.I18n;
using Garvotor.Utils;
using Functional.Maybe;
using Quadevel.Core.Domain.Ack;
using Quadevel.Core.Infrastructure.Connections.Reconnection;
using UniRx;
using UnityEngine;
using Event = Quadevel.Core.Domain.Events.Event;
using MessageEvent = Quadevel.Core.Domain.Messages.MessageEvent;


namespace Quadevel.Core.Infrastructure.Factories
{
    public static class Factory
    {
        /// <summary>
        /// Maps a key to one shared object. The key is the full name of the type argument used at
        /// registration, or an explicit id such as "UnreadBadge".
        /// </summary>
        private static readonly Dictionary<string, object> Instances = new Dictionary<string, object>();

        /// <summary>
        /// Builds a new Start on every call and passes it twenty startables. Eighteen of them are
        /// cached singletons. OnMessageDeleteArrives and UpdateConversationWhenNewMessageArrives
        /// are created fresh, so a second call yields a second pair of those. Resolving the graph
        /// also reads IContactApiService, InternetNotifier and IQuadeVelEvents, so these should be
        /// Set before the first call.
        /// </summary>
        public static Start ProvideStart()
        {
            return new Start(
                ProvideSendSyncWhenUserIsAuthenticated(),
                ProvideRetrieveConversationWhenMessageOrphanArrives(),
                ProvideUpdateConversationWhenMessageDeleteArrives(),
                ProvideUpdateConversationWhenNewMessageArrives(),
                ProvideUpdateMessageWhenAckArrives(),
                ProvideSaveMessageAndEmmitEventWhenNewMessageArrives(),
                ProvideDeleteConversationWhenEventWithDatearrives(),
                ProvideCreateConversationWhenServerResponseArrives(),
                ProvideNotifyConnectionState(),
                ProvideUpdateConversationsUnread(),
                ProvideLoadFromDatabaseUnreadConversationsAfterSync(),
                ProvideBadgeNotifier(),
                ProvideSaveChatEvents(),
                ProvideAddParticipantToConversation(),
                ProvideRemoveParticipantFromConversation(),
                ProvideSendPendingMessagesWhenUserSynced(),
                ProvideSendPendingIqsWhenUserSynced(),
                ProvideEvaluateHistoryWhenIsCompleted(),
                ProvideGetPinnedConversationWhenUserGetsConnection(),
                ProvideSaveUserColor());
        }

        public static Connect ProvideConnect()
        {
            return new Connect(ProvideXmppConnectionService());
        }

        /// <summary>
        /// Disconnect gets the same cached XmppConnectionService that Connect wraps, plus the
        /// cached CloseDB.
        /// </summary>
        public static Disconnect ProvideDisconnect()
        {
            return new Disconnect(ProvideXmppConnectionService(), ProvideCloseDb());
        }

        /// <summary>
        /// CloseDB receives seven repository singletons: contact, conversation, conversation state,
        /// event, message, more and iq. These are the same instances the actions and services in
        /// this graph hold.
        /// </summary>
        private static CloseDB ProvideCloseDb()
        {
            return GetOrInstanciate<CloseDB>(() => new CloseDB(
                ProvideContactRepository(),
                ProvideConversationRepository(),
                ProvideConversationStateRepository(),
                ProvideEventRepository(),
                ProvideMessageRepository(),
                ProvideMoreRepository(),
                ProvideIqRepository()));
        }

        /// <summary>
        /// Shares the Navigator and FeatureToggle singletons with the rest of the graph.
        /// </summary>
        public static StartView ProvideStartView()
        {
            return GetOrInstanciate<StartView>(() => new StartView(
                ProvideNavigator(),
                ProvideFeatureToggles()
            ));
        }

        public static DummyStartView ProvideDummyStartView()
        {
            return GetOrInstanciate<DummyStartView>(() => new DummyStartView(ProvideNavigator()));
        }

        /// <summary>
        /// Returns the ContactXmppService singleton typed as IContactService. GetIqProccessors puts
        /// the very same object into the stanza processor list.
        /// </summary>
        public static IContactService GetContactService()
        {
            return GetContactXmppService();
        }

        public static ContactXmppService GetContactXmppService()
        {
            // GetContactApiService only reads a registered value. If IContactApiService has not
            // been Set when this first runs, the cached service is built with null, and a later
            // Set does not reach it.
            return GetOrInstanciate<ContactXmppService>(() => new ContactXmppService(ProvideContactRepository(), GetContactApiService()));
        }

        public static UpdateAllContacts GetUpdateAllContacts()
        {
            return GetOrInstanciate<UpdateAllContacts>(() => new UpdateAllContacts(GetContactService(), GetContactApiService()));
        }

        public static UpdateContactsInConversation ProvideUpdateContactsInConversation()
        {
            return GetOrInstanciate<UpdateContactsInConversation>(() => new UpdateContactsInConversation(GetContactService()));
        }

        /// <summary>
        /// BlockUser, UnblockUser, AddToFriends and RemoveFromFriends all receive the one contact
        /// subject. The chat presenter gets its observable side through ProvideContactObservable.
        /// </summary>
        public static BlockUser ProvideBlockUser()
        {
            return GetOrInstanciate<BlockUser>(() => new BlockUser(
                GetContactApiService(),
                ProvideContactRepository(),
                GetContactService(),
                ProvideContactSubject()));
        }

        /// <summary>
        /// Kept in a static field rather than in Instances, so Flush neither clears nor replaces
        /// it.
        /// </summary>
        private static Subject<Contact> contactSubject = new Subject<Contact>();
        public static Subject<Contact> ProvideContactSubject()
        {
            return contactSubject;
        }

        /// <summary>
        /// AsObservable hands out only the observable side of the subject, so consumers cannot push
        /// contacts through it.
        /// </summary>
        public static IObservable<Contact> ProvideContactObservable()
        {
            return contactSubject.AsObservable();
        }

        public static UnblockUser ProvideUnblockUser()
        {
            return GetOrInstanciate<UnblockUser>(() => new UnblockUser(
                GetContactApiService(),
                ProvideContactRepository(),
                GetContactService(),
                ProvideContactSubject()));
        }

        public static AddToFriends ProvideAddToFriends()
        {
            return GetOrInstanciate<AddToFriends>(() => new AddToFriends(
                GetContactApiService(),
                ProvideContactRepository(),
                GetContactService(),
                ProvideContactSubject()));
        }

        public static RemoveFromFriends ProvideRemoveFromFriends()
        {
            return GetOrInstanciate<RemoveFromFriends>(() => new RemoveFromFriends(
                GetContactApiService(),
                ProvideContactRepository(),
                GetContactService(),
                ProvideContactSubject()));
        }

        public static SearchLocalContacts ProvideSearchLocalContacts()
        {
            return GetOrInstanciate<SearchLocalContacts>(() => new SearchLocalContacts(ProvideContactRepository()));
        }

        public static SearchRemoteContacts ProvideSearchRemoteContacts()
        {
            return GetOrInstanciate<SearchRemoteContacts>(() => new SearchRemoteContacts(GetContactService()));
        }

        /// <summary>
        /// Combines the local search over the contact repository with the remote search through the
        /// shared contact service. Both parts are cached singletons as well.
        /// </summary>
        public static SearchContacts ProvideSearchContacts()
        {
            return GetOrInstanciate<SearchContacts>(() => new SearchContacts(
                ProvideSearchLocalContacts(),
                ProvideSearchRemoteContacts()));
        }

        public static GetAllContacts ProvideGetAllContacts()
        {
            return GetOrInstanciate<GetAllContacts>(() => new GetAllContacts(ProvideContactRepository()));
        }

        /// <summary>
        /// Keyed by the interface's full name. An object Set under IContactRepository before the
        /// first call is returned in place of the in-memory default.
        /// </summary>
        public static IContactRepository ProvideContactRepository()
        {
            return GetOrInstanciate<IContactRepository>(() => new InMemoryContactRepository());
        }

        private static IConversationRepository ProvideConversationRepository()
        {
            return
                GetOrInstanciate<IConversationRepository>(
                    () => new InMemoryConversationRepository());
        }

        /// <summary>
        /// The conversation service is the XMPPConversationService singleton. The same object is
        /// also among the stanza processors in GetIqProccessors.
        /// </summary>
        private static ConversationService ProvideConversationService()
        {
            return ProvideConversationXmppService();
        }

        private static XMPPConversationService ProvideConversationXmppService()
        {
            // Shares the IqSender, the conversation subject and the stanza-parsed subject with
            // other components. The two requested-repositories are separate objects because each
            // is keyed by its concrete class.
            return GetOrInstanciate<XMPPConversationService>(() => new XMPPConversationService(
                ProvideConversationRepository(),
                GetConversationsRequestedRepository(),
                GetConversationsRequestedByContactRepository(),
                ProvideConversationPublishSubject(), ProvideSender(),
                ProvideStanzaProcessedPublishSubject()));
        }

        /// <summary>
        /// One Subject&lt;ConversationEvent&gt; is passed to every action built here that takes it.
        /// ProvideConversationObservable returns this same object to subscribers.
        /// </summary>
        private static Subject<ConversationEvent> ProvideConversationPublishSubject()
        {
            return GetOrInstanciate<Subject<ConversationEvent>>(() => new Subject<ConversationEvent>());
        }

        private static Subject<StanzaParsedEvent> ProvideStanzaProcessedPublishSubject()
        {
            return GetOrInstanciate<Subject<StanzaParsedEvent>>(() => new Subject<StanzaParsedEvent>());
        }

        /// <summary>
        /// Returns the stanza-parsed subject itself, typed as an observable.
        /// CreateConversationWhenServerResponseArrives reads through this method.
        /// XMPPConversationService and ConversationDeletedIQProcessor are handed the subject
        /// directly.
        /// </summary>
        private static IObservable<StanzaParsedEvent> ProvideStanzaProcessedObservable()
        {
            return ProvideStanzaProcessedPublishSubject();
        }

        public static IObservable<ConversationEvent> ProvideConversationObservable()
        {
            return ProvideConversationPublishSubject();
        }

        /// <summary>
        /// Pairs MarkMessageAsRead, which holds the message repository and the message service,
        /// with the shared conversation subject and conversation repository.
        /// </summary>
        public static MarkConversationAsRead ProvideMarkConversationAsRead()
        {
            return GetOrInstanciate<MarkConversationAsRead>(() => new MarkConversationAsRead(
                ProvideMarkMessageAsRead(),
                ProvideMessageRepository(),
                ProvideConversationPublishSubject(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// Keyed by the concrete class, not by IRequestedRepository. This one and the by-contact
        /// repository below are therefore two instances, even though both are returned as the same
        /// interface.
        /// </summary>
        private static IRequestedRepository GetConversationsRequestedRepository()
        {
            return GetOrInstanciate<ConversationsRequestedRepository>(() => new ConversationsRequestedRepository());
        }

        private static IRequestedRepository GetConversationsRequestedByContactRepository()
        {
            return GetOrInstanciate<ConversationsRequestedByContactRepository>(() => new ConversationsRequestedByContactRepository());
        }

        /// <summary>
        /// ProvideQuadeVelEvents returns null when no IQuadeVelEvents is registered.
        /// CreateConversation is cached with whatever value it got on its first creation.
        /// </summary>
        public static CreateConversation ProvideCreateConversation()
        {
            return GetOrInstanciate<CreateConversation>(() => new CreateConversation(
                ProvideConversationService(),
                ProvideConversationObservable(),
                ProvideConversationRepository(),
                ProvideQuadeVelEvents()));
        }

        public static CreateConversationGroup ProvideCreateConversationGroup()
        {
            return GetOrInstanciate<CreateConversationGroup>(() => new CreateConversationGroup(
                ProvideConversationService(),
                ProvideConversationObservable()));
        }

        public static GetAllConversations ProvideGetAllConversations()
        {
            return GetOrInstanciate<GetAllConversations>(() => new GetAllConversations(ProvideConversationRepository()));
        }

        public static GetComposingChanges ProvideGetComposingChanges()
        {
            return GetOrInstanciate<GetComposingChanges>(() => new GetComposingChanges(
                GetChatStatePublishSubject()));
        }

        /// <summary>
        /// Cached under the concrete class. It is built over the chat state subject that
        /// ChatStateService and GetComposingChanges also receive.
        /// </summary>
        private static GetChatStateForCurrentConversation ProvideGetChatStateForCurrentConversationImpl()
        {
            return GetOrInstanciate<GetChatStateForCurrentConversation>(() => new GetChatStateForCurrentConversation(
                GetChatStatePublishSubject()));
        }

        /// <summary>
        /// Returns the same cached object as the private method above, typed as
        /// IFuncObservable&lt;string, ChatStateDate&gt;.
        /// </summary>
        public static IFuncObservable<string, ChatStateDate> ProvideGetChatStateForCurrentConversation()
        {
            return ProvideGetChatStateForCurrentConversationImpl();
        }

        public static GetDraftByConversationId ProvideGetDraftByConversationId()
        {
            return GetOrInstanciate<GetDraftByConversationId>(() => new GetDraftByConversationId(ProvideConversationStateRepository()));
        }

        public static SaveDraftByConversationId ProvideSaveDraftByConversationId()
        {
            return GetOrInstanciate<SaveDraftByConversationId>(() => new SaveDraftByConversationId(ProvideConversationStateRepository()));
        }

        /// <summary>
        /// One state repository backs GetDraftByConversationId, SaveDraftByConversationId,
        /// UpdateConversationsUnread and CloseDB.
        /// </summary>
        private static IConversationStateRepository ProvideConversationStateRepository()
        {
            return GetOrInstanciate<IConversationStateRepository>(() => new InMemoryConversationStateRepository());
        }

        public static IObservable<int> ProvideConversationsUnreadBadgeObservable()
        {
            return ProvideConversationsUnreadBadgeSubject();
        }

        /// <summary>
        /// Stored under the explicit id "UnreadBadge" rather than the type name, so
        /// Get&lt;ISubject&lt;int&gt;&gt;() without that id misses it. ReplaySubject(1) keeps the
        /// last count: a subscriber that arrives after 3 was pushed receives 3 at once.
        /// </summary>
        private static ISubject<int> ProvideConversationsUnreadBadgeSubject()
        {
            return GetOrInstanciate<ISubject<int>>(() => new ReplaySubject<int>(1), "UnreadBadge");
        }

        /// <summary>
        /// Receives the message event subject, the conversation repository and the conversation
        /// service. ProvideStart is its caller here.
        /// </summary>
        private static RetrieveConversationWhenMessageOrphanArrives ProvideRetrieveConversationWhenMessageOrphanArrives()
        {
            return GetOrInstanciate<RetrieveConversationWhenMessageOrphanArrives>(() => new RetrieveConversationWhenMessageOrphanArrives(
                ProvideMessageEventSubject(),
                ProvideConversationRepository(),
                ProvideConversationService()));
        }

        /// <summary>
        /// Within Factory, only ProvideTryToDeleteConversation uses this action.
        /// </summary>
        private static DeleteConversation ProvideDeleteConversation()
        {
            return GetOrInstanciate<DeleteConversation>(() => new DeleteConversation(
                ProvideConversationService(),
                ProvideConversationRepository(),
                ProvideMessageRepository(),
                ProvideConversationPublishSubject(),
                ProvideMoreRepository()));
        }

        /// <summary>
        /// Combines the localized texts, the delete action and the popup provider. The texts are
        /// read from the I18N singleton when this object is first created.
        /// </summary>
        private static TryToDeleteConversation ProvideTryToDeleteConversation()
        {
            return GetOrInstanciate<TryToDeleteConversation>(() => new TryToDeleteConversation(
                ProvideI18nTexts(),
                ProvideDeleteConversation(),
                ProvideGenericPopupProvider()));
        }

        public static CleanConversation ProvideCleanConversation()
        {
            return GetOrInstanciate<CleanConversation>(() => new CleanConversation(
                ProvideConversationService(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// Not cached. Each call builds a new OnMessageDeleteArrives over the shared event subject,
        /// the conversation and message repositories, and the conversation subject.
        /// </summary>
        private static Startable ProvideUpdateConversationWhenMessageDeleteArrives()
        {
            return new OnMessageDeleteArrives(
                ProvideEventSubject(),
                ProvideConversationRepository(),
                ProvideMessageRepository(),
                ProvideConversationPublishSubject());
        }

        /// <summary>
        /// Not cached. Each call builds a new instance over the shared message event observable,
        /// the conversation repository and the conversation subject.
        /// </summary>
        private static Startable ProvideUpdateConversationWhenNewMessageArrives()
        {
            return new UpdateConversationWhenNewMessageArrives(
                ProvideMessageEventObservable(),
                ProvideConversationRepository(),
                ProvideConversationPublishSubject());
        }

        public static GetAllConversationsByName ProvideGetConversationsByName()
        {
            return GetOrInstanciate<GetAllConversationsByName>(() => new GetAllConversationsByName(ProvideConversationRepository()));
        }

        public static GetAproximatedLastSeen ProvideGetAproximatedLastSeen()
        {
            return GetOrInstanciate<GetAproximatedLastSeen>(() => new GetAproximatedLastSeen(ProvideMessageRepository()));
        }

        /// <summary>
        /// ProvideGetNextRemotePage is not cached. This pager and
        /// GetMinimumPagesWhenFirstHistoryArrives therefore each get their own GetNextRemotePage.
        /// Both of those wrap the same more-repository, history service and history-ok subject.
        /// </summary>
        public static GetConversationNextPage ProvideGetConversationPage()
        {
            return GetOrInstanciate<GetConversationNextPage>(() => new GetConversationNextPage(
                ProvideMessageRepository(),
                ProvideGetNextRemotePage(),
                ProvideMoreRepository(),
                ProvideHistoryOkSubject(),
                ProvideQuadeVelEvents()));
        }

        public static CanAskMorePages ProvideCanAskMorePages()
        {
            return GetOrInstanciate<CanAskMorePages>(() => new CanAskMorePages(ProvideMessageRepository(), ProvideMoreRepository()));
        }

        /// <summary>
        /// Cached under its concrete class but returned as Startable.
        /// </summary>
        private static Startable ProvideDeleteConversationWhenEventWithDatearrives()
        {
            return GetOrInstanciate<DeleteConversationWhenEventWithDateArrives>(() => new DeleteConversationWhenEventWithDateArrives(
                ProvideConversationRepository(),
                ProvideMessageRepository(),
                ProvideEventSubject(),
                ProvideConversationPublishSubject(),
            ProvideMoreRepository()));
        }

        /// <summary>
        /// Reads the stanza-parsed observable. It is also given UpdateContactsInConversation, whose
        /// contact service is the shared ContactXmppService.
        /// </summary>
        private static Startable ProvideCreateConversationWhenServerResponseArrives()
        {
            return GetOrInstanciate<CreateConversationWhenServerResponseArrives>(() => new CreateConversationWhenServerResponseArrives(
                ProvideMessageRepository(),
                ProvideConversationPublishSubject(),
                ProvideConversationRepository(),
                ProvideUpdateContactsInConversation(),
                ProvideStanzaProcessedObservable()));
        }

        public static DeleteSingleConversationIfEmpty ProvideDeleteConversationIfEmpty()
        {
            return GetOrInstanciate<DeleteSingleConversationIfEmpty>(() => new DeleteSingleConversationIfEmpty(
                ProvideConversationService(),
                ProvideMessageRepository(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// The only component built here that receives the unread badge ReplaySubject. It also gets
        /// the conversation subject, the state repository, the QuadeVelEvent subject and the
        /// conversation repository.
        /// </summary>
        private static Startable ProvideUpdateConversationsUnread()
        {
            return GetOrInstanciate<UpdateConversationsUnread>(() => new UpdateConversationsUnread(ProvideConversationPublishSubject(),
              ProvideConversationStateRepository(), ProvideEventPublishSubject(), ProvideConversationsUnreadBadgeSubject(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// Shares the color repository with GetUserColor and receives the conversation observable.
        /// </summary>
        private static SaveUserColor ProvideSaveUserColor()
        {
            return GetOrInstanciate<SaveUserColor>(() => new SaveUserColor(ProvideColorIndexRepository(), ProvideConversationObservable()));
        }

        /// <summary>
        /// Keyed by the ColorIndexRepository type. Setting another object under that name before
        /// first use replaces the in-memory default.
        /// </summary>
        private static ColorIndexRepository ProvideColorIndexRepository()
        {
            return GetOrInstanciate<ColorIndexRepository>(() => new InMemoryColorIndexRepository());
        }

        /// <summary>
        /// Built over the QuadeVelEvent stream, which is a different subject from the
        /// Subject&lt;Event&gt; given to the chat event actions.
        /// </summary>
        public static BadgeNotifier ProvideBadgeNotifier()
        {
            return GetOrInstanciate<BadgeNotifier>(() => new BadgeNotifier(ProvideEventObservable()));
        }

        /// <summary>
        /// Receives the sync subject that SyncXmppService and both send-pending actions also hold,
        /// together with the conversation subject and repository.
        /// </summary>
        private static Startable ProvideLoadFromDatabaseUnreadConversationsAfterSync()
        {
            return GetOrInstanciate<LoadFromDatabaseUnreadConversationsAfterSync>(() => new LoadFromDatabaseUnreadConversationsAfterSync(ProvideSyncPublishSubject(),
                ProvideConversationPublishSubject(), ProvideConversationRepository()));
        }

        /// <summary>
        /// Shares the sync subject, and also the cached GetConversation used by the view model and
        /// by PinAndSyncConversation.
        /// </summary>
        private static Startable ProvideGetPinnedConversationWhenUserGetsConnection()
        {
            return GetOrInstanciate<GetPinnedConversationWhenUserGetsConnection>(() => new GetPinnedConversationWhenUserGetsConnection(
                ProvideSyncPublishSubject(),
                ProvideConversationPublishSubject(),
                ProvideGetConversation(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// Built fresh on every call, around the shared more-repository, history service and
        /// history-ok subject.
        /// </summary>
        private static GetNextRemotePage ProvideGetNextRemotePage()
        {
            return new GetNextRemotePage(
                ProvideMoreRepository(), ProvideHistoryService(), ProvideHistoryOkSubject());
        }

        public static GetConversationViewModel ProvideGetConversationViewModel()
        {
            return GetOrInstanciate<GetConversationViewModel>(() => new GetConversationViewModel(ProvideGetConversation()));
        }

        /// <summary>
        /// One GetConversation serves GetConversationViewModel,
        /// GetPinnedConversationWhenUserGetsConnection and PinAndSyncConversation.
        /// </summary>
        private static GetConversation ProvideGetConversation()
        {
            return GetOrInstanciate<GetConversation>(() => new GetConversation(
                ProvideConversationService(),
                ProvideConversationObservable(),
                ProvideConversationRepository()));
        }

        /// <summary>
        /// Passes UniRx's main-thread scheduler to OpenChatSingle, along with the cached
        /// CreateConversation, navigator and contact service.
        /// </summary>
        public static OpenChatSingle ProvideOpenChatSingle()
        {
            return GetOrInstanciate<OpenChatSingle>(() => new OpenChatSingle(
              ProvideCreateConversation(),
              ProvideNavigator(),
              GetContactService(),
              Scheduler.MainThread));
        }

        public static GetUserColor ProvideGetUserColor()
        {
            return GetOrInstanciate<GetUserColor>(() => new GetUserColor(ProvideColorIndexRepository()));
        }

        /// <summary>
        /// Links the shared Subject&lt;Event&gt; with the event repository that GetEventsForPage
        /// and CloseDB also receive.
        /// </summary>
        private static SaveChatEvents ProvideSaveChatEvents()
        {
            return GetOrInstanciate<SaveChatEvents>(() => new SaveChatEvents(
                ProvideEventSubject(),
                ProvideEventRepository()));
        }

        private static EventRepository ProvideEventRepository()
        {
            return GetOrInstanciate<EventRepository>(() => new InMemoryEventRepository());
        }

        /// <summary>
        /// Both participant actions receive the shared Subject&lt;Event&gt; and the conversation
        /// repository. Only the add action also takes the contact service and the conversation
        /// subject.
        /// </summary>
        private static Startable ProvideAddParticipantToConversation()
        {
            return GetOrInstanciate<AddParticipantToConversation>(() => new AddParticipantToConversation(
                ProvideEventSubject(),
                ProvideConversationRepository(),
                GetContactService(),
                ProvideConversationPublishSubject()));
        }

        private static RemoveParticipantFromConversation ProvideRemoveParticipantFromConversation()
        {
            return GetOrInstanciate<RemoveParticipantFromConversation>(() => new RemoveParticipantFromConversation(
                ProvideEventSubject(),
                ProvideConversationRepository()));
        }

        public static GetEventsForPage ProvideGetEventsForPage()
        {
            return GetOrInstanciate<GetEventsForPage>(() => new GetEventsForPage(ProvideEventRepository()));
        }

        public static GetConversationSize ProvideGetConversationSize()
        {
            return GetOrInstanciate<GetConversationSize>(() => new GetConversationSize(ProvideMessageRepository()));
        }

        public static GetConversationUnreads GetConversationUnread()
        {
            return GetOrInstanciate<GetConversationUnreads>(() => new GetConversationUnreads(ProvideConversationRepository()));
        }

        public static GetConversationFirstPage ProvideGetFirstConversationPage()
        {
            return GetOrInstanciate<GetConversationFirstPage>(() => new GetConversationFirstPage(ProvideMessageRepository()));
        }

        /// <summary>
        /// The set is cached on its first call, so the feature toggle is consulted only once. Later
        /// changes to user-profile-navigation are not reflected until Flush empties the registry.
        /// </summary>
        public static IEnumerable<ConversationContextMenuItem> ProvideConversationContextMenuItems()
        {
            return GetOrInstanciate<HashSet<ConversationContextMenuItem>>(() =>
            {
                var set = new HashSet<ConversationContextMenuItem>
                {
                    ProvideDeleteConversationContextMenuItem()
                };
                // Maybe.Do runs the add only when a profile item is present, so the set holds
                // either one item or two.
                ProvideProfileContextMenuItem().Do(profile => set.Add(profile));
                return set;
            });
        }

        /// <summary>
        /// The handler resolves TryToDeleteConversation when the item is clicked, not when it is
        /// built. It then subscribes to the result with no callbacks.
        /// </summary>
        private static ConversationContextMenuItem ProvideDeleteConversationContextMenuItem()
        {
            return ConversationContextMenuItem.ForAllExceptPinnedConversation("CMDelete",
                "TID_DELETE_CONVERSATION",
                model => ProvideTryToDeleteConversation().Execute(model.Id).Subscribe());
        }

        /// <summary>
        /// SelectOrElse on the user-profile-navigation toggle chooses between the two functions.
        /// One wraps the profile item in Maybe; the other gives Nothing.
        /// </summary>
        private static Maybe<ConversationContextMenuItem> ProvideProfileContextMenuItem()
        {
            return ProvideFeatureToggles().SelectOrElse("user-profile-navigation", ()=>
                ConversationContextMenuItem
                    .ForConversationSigle("CMProfile", "TID_PROFILE", ProvideOpenUserProfile().Execute)
                    .ToMaybe(),
                () => Maybe<ConversationContextMenuItem>.Nothing);
        }

        /// <summary>
        /// PinAndSyncConversation and UnpinConversation both act on the shared conversation
        /// repository, conversation subject and more-repository. Only pinning also takes
        /// GetConversation and the sync service.
        /// </summary>
        public static PinAndSyncConversation ProvidePinAndSyncConversation()
        {
            return GetOrInstanciate<PinAndSyncConversation>(() => new PinAndSyncConversation(
                ProvideGetConversation(),
                ProvideSyncService(),
                ProvideMoreRepository(),
                ProvideConversationPublishSubject(),
                ProvideConversationRepository()
            ));
        }

        public static UnpinConversation ProvideUnpinConversation()
        {
            return GetOrInstanciate<UnpinConversation>(() => new UnpinConversation(
                ProvideConversationRepository(),
                ProvideConversationPublishSubject(),
                ProvideMessageRepository(),
                ProvideMoreRepository()
            ));
        }

        /// <summary>
        /// Never created here. It returns null until a Func&lt;GameObject&gt; has been Set under
        /// that type name.
        /// </summary>
        public static Func<GameObject> GetNoChatsScreenProvider()
        {
            return Get<Func<GameObject>>();
        }

        /// <summary>
        /// Falls back to scanning for any stored object that implements IQuadeVelEvents, so a
        /// tracker can be registered under its own type name. GetTrackers below does an exact-key
        /// lookup only and may return null where this does not.
        /// </summary>
        public static IQuadeVelEvents ProvideQuadeVelEvents()
        {
            return GetByType<IQuadeVelEvents>();
        }

        /// <summary>
        /// A separate subject from ProvideEventSubject's Subject&lt;Event&gt;, because the two
        /// generic types have different full names and so different keys.
        /// </summary>
        public static Subject<QuadeVelEvent> ProvideEventPublishSubject()
        {
            return GetOrInstanciate<Subject<QuadeVelEvent>>(() => new Subject<QuadeVelEvent>());
        }

        public static IObservable<QuadeVelEvent> ProvideEventObservable()
        {
            return ProvideEventPublishSubject();
        }

        public static IQuadeVelEvents GetTrackers()
        {
            return Get<IQuadeVelEvents>();
        }

        /// <summary>
        /// Resolves the Xmpp client first, then the connection service built around that same
        /// client, and caches both. InternetNotifier and IQuadeVelEvents are read at this point. If
        /// they have not been Set, the cached service is built with null for them.
        /// </summary>
        public static void InitXmpp()
        {
            GetXmpp();
            ProvideXmppConnectionService();
        }

        /// <summary>
        /// Tries the exact key first. On a miss it returns the first stored value whose runtime
        /// type is assignable to T, in the dictionary's enumeration order, or default(T) if nothing
        /// matches.
        /// </summary>
        public static T GetByType<T>()
        {
            var desiredType = typeof(T);

            var value = Get<T>();
            if (!Equals(value, default(T)))
            {
                return (T) value;
            }

            // With two matching objects stored under other keys, this code does not fix which of
            // them is returned.
            foreach (var instance in Instances.Values)
            {
                if (desiredType.IsInstanceOfType(instance))
                {
                    return (T) instance;
                }
            }

            return default(T);
        }

        /// <summary>
        /// The key is id when one is given, otherwise typeof(T).FullName. A missing key yields
        /// default(T). An entry of an incompatible type makes the cast below throw
        /// InvalidCastException.
        /// </summary>
        public static T Get<T>(string id = null)
        {
            var instanceId = typeof(T).FullName;
            if (id != null)
            {
                instanceId = id;
            }

            object obj;
            if (Instances.TryGetValue(instanceId, out obj))
            {
                return (T) obj;
            }
            return default(T);
        }

        /// <summary>
        /// Overwrites any entry already under the key, so it can replace a default before that
        /// default's first Provide call. Objects built earlier keep the reference they were given.
        /// </summary>
        public static void Set<T>(object singletonObj, string id = null)
        {
            Instances[id ?? typeof(T).FullName] = singletonObj;
        }

        /// <summary>
        /// The type argument, not the type the instanciator returns, decides the key. For example,
        /// ProvideAckSubject and ProvideAckObservable both use Subject&lt;Ack&gt;, so they return
        /// one object.
        /// </summary>
        public static T GetOrInstanciate<T>(Func<object> instanciator, string id = null)
        {
            var instanceId = typeof(T).FullName;
            if (id != null)
            {
                instanceId = id;
            }

            // Passing instanceId as the id makes Get look up exactly the key computed above.
            var value = Get<T>(instanceId);
            // A stored null counts as missing, so the instanciator runs again on the next call.
            if (Equals(value, default(T)))
            {
                return Instanciate<T>(instanciator, instanceId);
            }
            return (T) value;
        }

        /// <summary>
        /// The instanciator may register its own dependencies first through nested calls. Its
        /// result is stored before the cast, so if the cast to T fails, the entry is already in
        /// place when InvalidCastException is thrown.
        /// </summary>
        public static T Instanciate<T>(Func<object> instanciator, string id)
        {
            return (T) (Instances[id] = instanciator.Invoke());
        }

        /// <summary>
        /// Empties Instances only. contactSubject, moreDefinitionSubject and connectionSubject
        /// survive, and objects built earlier still reference the old singletons.
        /// </summary>
        public static void Flush()
        {
            Instances.Clear();
        }

        /// <summary>
        /// One FeatureToggle is shared by StartView, Navigator, the chat presenter and the profile
        /// menu item.
        /// </summary>
        public static FeatureToggle ProvideFeatureToggles()
        {
            return GetOrInstanciate<FeatureToggle>(() => new FeatureToggle());
        }

        /// <summary>
        /// Receives the shared IqSender and the sync subject.
        /// </summary>
        private static SendPendingIQsWhenUserSynced ProvideSendPendingIqsWhenUserSynced()
        {
            return GetOrInstanciate<SendPendingIQsWhenUserSynced>(() => new SendPendingIQsWhenUserSynced(
                ProvideSender(),
                ProvideSyncPublishSubject()));
        }

        public static MessageRepository ProvideMessageRepository()
        {
            return GetOrInstanciate<MessageRepository>(() => new InMemoryMessageRepository());
        }

        /// <summary>
        /// IMessageService is the MessageXmppService singleton, which also sits in the stanza
        /// processor list. It is given the message-parsed subject that
        /// SaveMessageAndEmmitEventWhenNewMessageArrives reads.
        /// </summary>
        public static IMessageService ProvideMessageService()
        {
            return ProvideMessageXmppService();
        }

        public static MessageXmppService ProvideMessageXmppService()
        {
            return GetOrInstanciate<MessageXmppService>(() => new MessageXmppService(ProvideMessageParsedPublishSubject(), ProvideSender()));
        }

        /// <summary>
        /// The Subject&lt;Event&gt; shared by NormalMessageStanzaProcessor, OnMessageDeleteArrives,
        /// DeleteConversationWhenEventWithDateArrives, SaveChatEvents, both participant actions and
        /// the chat presenter.
        /// </summary>
        public static Subject<Event> ProvideEventSubject()
        {
            return GetOrInstanciate<Subject<Event>>(() => new Subject<Event>());
        }

        /// <summary>
        /// Uses the same key as ProvideAckObservable, so whichever of the two runs first creates
        /// the single Subject&lt;Ack&gt; they both return.
        /// </summary>
        private static Subject<Ack> ProvideAckSubject()
        {
            return GetOrInstanciate<Subject<Ack>>(() => new Subject<Ack>());
        }


        /// <summary>
        /// The Subject&lt;SyncEvent&gt; given to SyncXmppService, SendSyncWhenUserIsAuthenticated,
        /// both send-pending actions and the two actions that load after sync.
        /// </summary>
        public static Subject<SyncEvent> ProvideSyncPublishSubject()
        {
            return GetOrInstanciate<Subject<SyncEvent>>(() => new Subject<SyncEvent>());
        }

        /// <summary>
        /// Shared by SendMessage, DeleteMessage, UpdateMessageWhenAckArrives, the new-message
        /// saver, DeleteMessageIQProcessor and the orphan-message retriever. Observers get it
        /// through ProvideMessageEventObservable.
        /// </summary>
        public static Subject<MessageEvent> ProvideMessageEventSubject()
        {
            return GetOrInstanciate<Subject<MessageEvent>>(() => new Subject<MessageEvent>());
        }

        public static Subject<Message> ProvideMessageParsedPublishSubject()
        {
            return GetOrInstanciate<Subject<Message>>(() => new Subject<Message>());
        }

        public static IObservable<Message> ProvideMessageParsedObservable()
        {
            return ProvideMessageParsedPublishSubject();
        }

        public static IObservable<MessageEvent> ProvideMessageEventObservable()
        {
            return ProvideMessageEventSubject();
        }

        /// <summary>
        /// Keyed by the concrete ChatStateService and returned as IChatStateService.
        /// GetIqProccessors casts this same object to StanzaProccessor with as, which yields null
        /// if the object does not implement that interface.
        /// </summary>
        public static IChatStateService GetChatStateService()
        {
            return GetOrInstanciate<ChatStateService>(() => new ChatStateService(GetChatStatePublishSubject()));
        }

        public static Subject<ChatStateDate> GetChatStatePublishSubject()
        {
            return GetOrInstanciate<Subject<ChatStateDate>>(() => new Subject<ChatStateDate>());
        }

        private static MarkMessageAsRead ProvideMarkMessageAsRead()
        {
            return GetOrInstanciate<MarkMessageAsRead>(() => new MarkMessageAsRead(
                ProvideMessageRepository(),
                ProvideMessageService()));
        }

        /// <summary>
        /// Reuses the cached SendMessage, the same one the chat presenter receives.
        /// </summary>
        private static SendPendingMessagesWhenUserSynced ProvideSendPendingMessagesWhenUserSynced()
        {
            return GetOrInstanciate<SendPendingMessagesWhenUserSynced>(() => new SendPendingMessagesWhenUserSynced(
                ProvideSyncPublishSubject(),
                ProvideMessageRepository(),
                ProvideSendMessage()));
        }

        public static SendMessage ProvideSendMessage()
        {
            return GetOrInstanciate<SendMessage>(() => new SendMessage(
                ProvideMessageService(),
                ProvideMessageRepository(),
                ProvideMessageEventSubject()));
        }

        /// <summary>
        /// Takes MessageXmppService directly rather than IMessageService, though both methods
        /// return the same singleton.
        /// </summary>
        public static DeleteMessage ProvideDeleteMessage()
        {
            return GetOrInstanciate<DeleteMessage>(() => new DeleteMessage(
                ProvideMessageXmppService(),
                ProvideMessageRepository(),
                ProvideQuadeVelEvents(),
                ProvideMessageEventSubject()));
        }

        /// <summary>
        /// Reads the shared Subject&lt;Ack&gt; through ProvideAckObservable and holds the message
        /// event subject.
        /// </summary>
        private static UpdateMessageWhenAckArrives ProvideUpdateMessageWhenAckArrives()
        {
            return GetOrInstanciate<UpdateMessageWhenAckArrives>(() => new UpdateMessageWhenAckArrives(
                ProvideAckObservable(),
                ProvideMessageRepository(),
                ProvideMessageEventSubject()));
        }

        /// <summary>
        /// Creates or returns the same Subject&lt;Ack&gt; entry as ProvideAckSubject.
        /// </summary>
        private static IObservable<Ack> ProvideAckObservable()
        {
            return GetOrInstanciate<Subject<Ack>>(() => new Subject<Ack>());
        }

        public static MapMessageView ProvideMapMessageView()
        {
            return GetOrInstanciate<MapMessageView>(() => new MapMessageView(GetContactService()));
        }

        /// <summary>
        /// Reads the message-parsed observable, which is the subject handed to MessageXmppService,
        /// and holds the message repository and the message event subject.
        /// </summary>
        private static SaveMessageAndEmmitEventWhenNewMessageArrives ProvideSaveMessageAndEmmitEventWhenNewMessageArrives()
        {
            return GetOrInstanciate<SaveMessageAndEmmitEventWhenNewMessageArrives>(() => new SaveMessageAndEmmitEventWhenNewMessageArrives(
                ProvideMessageParsedObservable(),
                ProvideMessageRepository(),
                ProvideMessageEventSubject()));
        }

        /// <summary>
        /// A static field like contactSubject, so it survives Flush. HasMoreStanzaProcessor and
        /// GetMinimumPagesWhenFirstHistoryArrives both receive it.
        /// </summary>
        private static Subject<MoreDefinition> moreDefinitionSubject = new Subject<MoreDefinition>();

        public static Subject<MoreDefinition> ProvideMoreDefinitionPublishSubject()
        {
            return moreDefinitionSubject;
        }

        /// <summary>
        /// Keyed by HistoryService, so an object Set under that name before first use replaces
        /// XMPPHistoryService.
        /// </summary>
        private static HistoryService ProvideHistoryService()
        {
            return GetOrInstanciate<HistoryService>(() => new XMPPHistoryService());
        }

        /// <summary>
        /// Cached, so its uncached GetNextRemotePage is built only once, during this object's first
        /// creation.
        /// </summary>
        private static GetMinimumPagesWhenFirstHistoryArrives ProvideEvaluateHistoryWhenIsCompleted()
        {
            return GetOrInstanciate<GetMinimumPagesWhenFirstHistoryArrives>(() => new GetMinimumPagesWhenFirstHistoryArrives(
                ProvideMoreRepository(),
                ProvideMessageRepository(),
                ProvideGetNextRemotePage(),
                ProvideMoreDefinitionPublishSubject()));
        }

        public static IObservable<CustomMessage> ProvideCustomMessagesObservable()
        {
            return ProvideCustomMessagesSubject();
        }

        /// <summary>
        /// The Subject&lt;CustomMessage&gt; shared by SaveAndEmmitCustomMessages and the chat
        /// presenter, which reads it through ProvideCustomMessagesObservable.
        /// </summary>
        private static Subject<CustomMessage> ProvideCustomMessagesSubject()
        {
            return GetOrInstanciate<Subject<CustomMessage>>(() => new Subject<CustomMessage>());
        }

        public static GetCustomMessages ProvideGetCustomMessages()
        {
            return GetOrInstanciate<GetCustomMessages>(() => new GetCustomMessages(ProvideCustomMessageRepository()));
        }

        private static CustomMessageRepository ProvideCustomMessageRepository()
        {
            return GetOrInstanciate<CustomMessageRepository>(() => new InMemoryCustomMessageRepository());
        }

        /// <summary>
        /// Stored under Func&lt;CustomMessage, RectTransform&gt;. ProvideCustomItemProvider returns
        /// null until this has run.
        /// </summary>
        public static void SetCustomItemProvider(Func<CustomMessage, RectTransform> customItemProvider)
        {
            Set<Func<CustomMessage, RectTransform>>(customItemProvider);
        }

        public static Func<CustomMessage, RectTransform> ProvideCustomItemProvider()
        {
            return Get<Func<CustomMessage, RectTransform>>();
        }

        /// <summary>
        /// GetStopables only reads a registered list, so SetStopables must run before the first
        /// call. Otherwise the action is built with null.
        /// </summary>
        public static SaveAndEmmitCustomMessages ProvideSaveAndEmmitCustomMessages()
        {
            return GetOrInstanciate<SaveAndEmmitCustomMessages>(() => new SaveAndEmmitCustomMessages(
                ProvideCustomMessagesSubject(),
                ProvideCustomMessageRepository(),
                GetStopables()));
        }

        /// <summary>
        /// Cached under the concrete Navigator and returned as INavigator. StartView,
        /// DummyStartView and OpenChatSingle share it.
        /// </summary>
        public static INavigator ProvideNavigator()
        {
            return GetOrInstanciate<Navigator>(() => new Navigator(ProvideI18nTexts(), ProvideFeatureToggles()));
        }

        /// <summary>
        /// One presenter for each chat room screen the navigator opens, over that screen's views.
        /// </summary>
        public static ChatRoomScreenPresenter ProvideChatRoomScreenPresenter(ChatRoomView view, MessagesView messagesView)
        {
            // Only ChatMessagesPresenter and EventSeparatorBuilder are new on each call. Every
            // other argument is a shared singleton or subject, so each presenter sees the same
            // message, conversation and contact streams.
            return new ChatRoomScreenPresenter(view, new ChatMessagesPresenter(messagesView), ProvideSendMessage(),
                ProvideGetChatStateForCurrentConversation(), GetChatStateService(), ProvideMarkConversationAsRead(),
                ProvideGetDraftByConversationId(), ProvideSaveDraftByConversationId(), ProvideTimeHandler(), Scheduler.MainThread,
                ProvideContactObservable(), ProvideMessageEventObservable(), ProvideConversationObservable(),
                ProvideGetAproximatedLastSeen(), ProvideGetConversationPage(), ProvideGetFirstConversationPage(),
                ProvideQuadeVelEvents(), ProvideDeleteConversationIfEmpty(), ProvideGetConversationViewModel(), ProvideEventSubject(),
                new EventSeparatorBuilder(GetContactService(), ProvideI18nTexts()), ProvideGetEventsForPage(),
                ProvideGetConversationSize(), ProvideXmppConnectionService(), ProvideMapMessageView(), ProvideOpenUserProfile(),
                ProvideCanAskMorePages(), ProvideFeatureToggles(), ProvideCustomMessagesObservable(), ProvideGetCustomMessages());
        }

        public static OpenUserProfile ProvideOpenUserProfile()
        {
            return GetOrInstanciate<OpenUserProfile>(() => new OpenUserProfile(ProvideOpenUserProfileSubject()));
        }

        /// <summary>
        /// Shared by OpenUserProfile and by the callers of ProvideOpenUserProfileObservable, which
        /// returns this same subject.
        /// </summary>
        private static Subject<UserProfileView> ProvideOpenUserProfileSubject()
        {
            return GetOrInstanciate<Subject<UserProfileView>>(() => new Subject<UserProfileView>());
        }

        public static Subject<UserProfileView> ProvideOpenUserProfileObservable()
        {
            return ProvideOpenUserProfileSubject();
        }

        private static GenericPopupProvider ProvideGenericPopupProvider()
        {
            return GetOrInstanciate<GenericPopupProvider>(() => new GenericPopupProvider());
        }

        /// <summary>
        /// A plain lookup with no default. IContactApiService must be Set from outside, and several
        /// contact actions take it at construction.
        /// </summary>
        public static IContactApiService GetContactApiService()
        {
            return Get<IContactApiService>();
        }

        /// <summary>
        /// Also a plain lookup. XmppConnectionService receives whatever InternetNotifier is
        /// registered when it is first built.
        /// </summary>
        private static InternetNotifier GetInternetNotifier()
        {
            return Get<InternetNotifier>();
        }

        /// <summary>
        /// Reads the static connection subject through ProvideConnectionObservable and holds the
        /// IQuadeVelEvents found at its creation.
        /// </summary>
        private static NotifyConnectionState ProvideNotifyConnectionState()
        {
            return GetOrInstanciate<NotifyConnectionState>(() => new NotifyConnectionState(
                ProvideConnectionObservable(),
                ProvideQuadeVelEvents()));
        }

        /// <summary>
        /// Receives the shared Subject&lt;Ack&gt; and Subject&lt;Event&gt;. It is one of the
        /// entries in the stanza processor list.
        /// </summary>
        private static NormalMessageStanzaProcessor ProvideNormalMessageStanzaProcessor()
        {
            return GetOrInstanciate<NormalMessageStanzaProcessor>(() => new NormalMessageStanzaProcessor(ProvideAckSubject(), ProvideEventSubject()));
        }

        /// <summary>
        /// The list is stored by reference, so every holder of it sees items added after this call.
        /// </summary>
        public static void SetStopables(List<Stopable> stopableList)
        {
            Set<List<Stopable>>(stopableList);
        }

        public static List<Stopable> GetStopables()
        {
            return Get<List<Core.Actions.Stopable>>();
        }

        /// <summary>
        /// Keyed by ISyncService and built as SyncXmppService over the shared sync subject.
        /// GetIqProccessors adds it to the processor list through an as cast.
        /// </summary>
        public static ISyncService ProvideSyncService()
        {
            return GetOrInstanciate<ISyncService>(() => new SyncXmppService(ProvideSyncPublishSubject()));
        }

        /// <summary>
        /// Combines the connection observable, the sync service, the message repository and the
        /// sync subject. It is also started from ProvideStart.
        /// </summary>
        public static SendSyncWhenUserIsAuthenticated ProvideSendSyncWhenUserIsAuthenticated()
        {
            return GetOrInstanciate<SendSyncWhenUserIsAuthenticated>(() => new SendSyncWhenUserIsAuthenticated(
                 ProvideConnectionObservable(),
                 ProvideSyncService(),
                 ProvideMessageRepository(),
                 ProvideQuadeVelEvents(),
                 ProvideSyncPublishSubject()));
        }

        /// <summary>
        /// One more-repository is shared by paging, history, pin, unpin and conversation deletion,
        /// and by CloseDB.
        /// </summary>
        public static MoreRepository ProvideMoreRepository()
        {
            return GetOrInstanciate<MoreRepository>(() => new InMemoryMoreRepository());
        }

        public static ContentSizeHelper GetContentSizeHelper()
        {
            return GetOrInstanciate<ContentSizeHelper>(() => new ContentSizeHelper());
        }

        /// <summary>
        /// Keyed by the concrete UnityTimeHandler and returned as TimeHandler.
        /// </summary>
        public static TimeHandler ProvideTimeHandler()
        {
            return GetOrInstanciate<UnityTimeHandler>(() => new UnityTimeHandler());
        }

        /// <summary>
        /// Not stored in Instances. Each call reads i18nTexts from the I18N singleton, so Flush
        /// does not affect it.
        /// </summary>
        public static I18nTexts ProvideI18nTexts()
        {
            return I18N.GetInstance().i18nTexts;
        }

        /// <summary>
        /// Stored under the TabsController type name. GetMainTabs returns null until this has run.
        /// </summary>
        public static void SetMainTabs(TabsController tabs)
        {
            Set<TabsController>(tabs);
        }

        public static TabsController GetMainTabs()
        {
            return Get<TabsController>();
        }

        public static Log ProvideLog()
        {
            // Created once with the tag "QuadeVel"; later calls ignore any other tag.
            return GetOrInstanciate<Log>(() => new Log("QuadeVel"));
        }

        /// <summary>
        /// Uses GetByType, so an Action&lt;Transform, string&gt; stored under another key is still
        /// found when none exists under the type name.
        /// </summary>
        public static Action<Transform, string> ProvidePinnedConversationAvatarResolver()
        {
            return GetByType<Action<Transform, string>>();
        }

        public static Action<Transform, ContactInfo> ProvideUserAvatarResolver()
        {
            return GetByType<Action<Transform, ContactInfo>>();
        }

        /// <summary>
        /// Stores the resolver under the delegate type's full name, which is where the two resolver
        /// getters look first.
        /// </summary>
        public static void SetPinnedConversationAvatarResolver(Action<Transform, string> action)
        {
            Set<Action<Transform, string>>(action);
        }

        public static void SetUserAvatarResolver(Action<Transform, ContactInfo> action)
        {
            Set<Action<Transform, ContactInfo>>(action);
        }

        /// <summary>
        /// Built once from the Xmpp client, InternetNotifier, the static connection subject, the
        /// reconnection policy, IQuadeVelEvents and the ping service. Any of these that are absent
        /// from the registry at that moment are passed as null.
        /// </summary>
        public static ConnectionService ProvideXmppConnectionService()
        {
            return GetOrInstanciate<XmppConnectionService>(() => new XmppConnectionService(
                GetXmpp(), GetInternetNotifier(),
                ProvideConnectionSubject(),
                ProvideReconnectionPolicy(),
                ProvideQuadeVelEvents(),
                ProvidePingService()));
        }

        /// <summary>
        /// XmppPingService and PingProcessor are handed the same Subject&lt;PingResult&gt;.
        /// </summary>
        private static PingService ProvidePingService()
        {
            return GetOrInstanciate<PingService>(() => new XmppPingService(ProvidePingSubject()));
        }

        /// <summary>
        /// Keyed by ReconnectionPolicy, so another policy Set under that name before first use
        /// replaces FibonacciReconnectionPolicy.
        /// </summary>
        private static ReconnectionPolicy ProvideReconnectionPolicy()
        {
            return GetOrInstanciate<ReconnectionPolicy>(() => new FibonacciReconnectionPolicy());
        }

        /// <summary>
        /// A static field that survives Flush. ProvideConnectionSubject and
        /// ProvideConnectionObservable both return this one object under different types.
        /// </summary>
        private static Subject<ConnectionEvent> connectionSubject = new Subject<ConnectionEvent>();
        public static ISubject<ConnectionEvent> ProvideConnectionSubject()
        {
            return connectionSubject;
        }

        public static IObservable<ConnectionEvent> ProvideConnectionObservable()
        {
            return connectionSubject;
        }

        public static Xmpp GetXmpp()
        {
            // Creates the Xmpp client once, with its settings' authentication types set to
            // MechanismType.Plain.
            return GetOrInstanciate<Xmpp>(() => new Xmpp(){Settings = { AuthenticationTypes = MechanismType.Plain}});
        }

        /// <summary>
        /// Built once over the cached stanza processor list.
        /// </summary>
        public static RunningState GetRunningState()
        {
            return GetOrInstanciate<RunningState>(() => new RunningState(
                GetIqProccessors()
            ));
        }

        private static List<StanzaProccessor> GetIqProccessors()
        {
            // Built once and cached under List<StanzaProccessor>. The entries are the same
            // singletons the actions use, so a service that sends through IqSender also processes
            // incoming stanzas.
            return GetOrInstanciate<List<StanzaProccessor>>(() => new List<StanzaProccessor>()
            {
                ProvideMessageXmppService(),
                ProvideNormalMessageStanzaProcessor(),
                ProvideDeleteMessageIQProcessor(),
                ProvideConversationDeletedIQProcessor(),
                ProvideHasMoreService(),
                ProvideHistoryOkProcessor(),
                ProvideConversationXmppService(),
                GetChatStateService() as StanzaProccessor,
                ProvideSyncService() as StanzaProccessor,
                GetContactXmppService(),
                ProvidePingProcessor()
            });
        }

        private static PingProcessor ProvidePingProcessor()
        {
            return GetOrInstanciate<PingProcessor>(() => new PingProcessor(ProvidePingSubject()));
        }

        /// <summary>
        /// Shared by PingProcessor and XmppPingService.
        /// </summary>
        private static Subject<PingResult> ProvidePingSubject()
        {
            return GetOrInstanciate<Subject<PingResult>>(() => new Subject<PingResult>());
        }

        private static ConversationDeletedIQProcessor ProvideConversationDeletedIQProcessor()
        {
            // Receives the stanza-parsed subject that XMPPConversationService also holds.
            return GetOrInstanciate<ConversationDeletedIQProcessor>(() => new ConversationDeletedIQProcessor(ProvideStanzaProcessedPublishSubject()));
        }

        private static HistoryOkProcessor ProvideHistoryOkProcessor()
        {
            return GetOrInstanciate<HistoryOkProcessor>(() => new HistoryOkProcessor(ProvideHistoryOkSubject()));
        }

        /// <summary>
        /// Keyed by Subject&lt;Unit&gt;, so any other request for that type gets this subject. It
        /// is shared by HistoryOkProcessor, GetNextRemotePage and GetConversationNextPage.
        /// </summary>
        private static Subject<Unit> ProvideHistoryOkSubject()
        {
            return GetOrInstanciate<Subject<Unit>>(() => new Subject<Unit>());
        }

        private static HasMoreStanzaProcessor ProvideHasMoreService()
        {
            // Receives the static more-definition subject.
            return GetOrInstanciate<HasMoreStanzaProcessor>(() => new HasMoreStanzaProcessor(ProvideMoreDefinitionPublishSubject()));
        }

        private static DeleteMessageIQProcessor ProvideDeleteMessageIQProcessor()
        {
            // Receives the message event subject and the shared IqSender.
            return GetOrInstanciate<DeleteMessageIQProcessor>(() => new DeleteMessageIQProcessor(ProvideMessageEventSubject(), ProvideSender()));
        }

        public static Subject<StanzaEvent> GetStanzaPublishSubject()
        {
            return GetOrInstanciate<Subject<StanzaEvent>>(() => new Subject<StanzaEvent>());
        }

        public static ProtocolParser GetProtocolParser()
        {
            return GetOrInstanciate<ProtocolParser>(() => new ProtocolParser());
        }

        private static IqSender ProvideSender()
        {
            // One IqSender over the iq repository, used by XMPPConversationService,
            // MessageXmppService, DeleteMessageIQProcessor and SendPendingIQsWhenUserSynced.
            return GetOrInstanciate<IqSender>(() => new IqSender(ProvideIqRepository()));
        }

        private static IqRepository ProvideIqRepository()
        {
            // The same iq repository is also passed to CloseDB.
            return GetOrInstanciate<IqRepository>(() => new InMemoryIqRepository());
        }
    }
}
