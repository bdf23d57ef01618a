/*
 * This class builds and wires the item-request feature. Each Provide method creates its object
 * once, on the first request, through Provider.GetOrInstanciate, and returns the cached instance
 * on later calls. Dependencies are resolved by calling other Provide methods inside the factory
 * lambdas, so constructing one object lazily builds everything it needs. Components exchange data
 * through shared UniRx subjects for request changes, read changes, remaining-time changes,
 * notifications and analytics. Each subject is handed out as an IObserver, IObservable or ISubject
 * view of one cached instance. The cache key is the generic type argument's full name, so an
 * instance stays shared only while every accessor uses the same type argument. MessagesService is
 * never built here.
 */
using System;
using Garvotor.I18n;
using Garvotor.Presentation.Views.Toasts;
using Garvotor.Utils;
using ItemRequests.Core.Actions;
using ItemRequests.Core.Domain;
using ItemRequests.Core.Events;
using ItemRequests.Core.Infrastructure;
using ItemRequests.Core.Infrastructure.Message;
using ItemRequests.Core.Processors;
using ItemRequests.Presentation.Actions;
using ItemRequests.Presentation.Repositories;
using UniRx;

namespace ItemRequests.Infrastructure.Providers {
    public static class ItemRequestProvider {
        /// <summary>
        /// This is the replay window of the item-request change stream. A subscriber that attaches
        /// within one second of an event still receives it. For example, an update published at t=0
        /// reaches a subscriber added at t=0.5, but not one added at t=1.5.
        /// </summary>
        private const int ReplayItemRequestsWindowInSeconds = 1;

        /// <summary>
        /// The repository is resolved inside the lambda, so it is created only when this use case
        /// is first built. Later calls return the cached use case without running the factory
        /// again.
        /// </summary>
        public static GetInteractableItemRequests ProvideGetInteractableItemRequests() {
            return Provider.GetOrInstanciate<GetInteractableItemRequests>(() => new GetInteractableItemRequests(ProvideItemRequestRepository()));
        }

        /// <summary>
        /// Every ItemRequestRepository consumer wired in this class goes through this method, so
        /// they all share the single in-memory instance.
        /// </summary>
        public static ItemRequestRepository ProvideItemRequestRepository() {
            return ProvideInMemoryItemRequestRepository();
        }
        
        /// <summary>
        /// This instance is cached under the concrete InMemoryItemRequestRepository type name. The
        /// read repository below is instead cached under its abstract type.
        /// </summary>
        static ItemRequestRepository ProvideInMemoryItemRequestRepository() {
            return Provider.GetOrInstanciate<InMemoryItemRequestRepository>(() => new InMemoryItemRequestRepository());
        }

        public static ItemRequestReadRepository ProvideItemRequestReadRepository() {
            return ProvideInMemoryItemRequestReadRepository();
        }
        
        /// <summary>
        /// The read-change subject is passed in only as an observer. Marks pushed through it land
        /// in the same stream that GetUnreadItemRequestCount observes.
        /// </summary>
        public static MarkItemRequestAsRead ProvideMarkItemRequestAsRead() {
            return Provider.GetOrInstanciate<MarkItemRequestAsRead>(() => new MarkItemRequestAsRead(ProvideItemRequestReadRepository(),
                ProvideItemRequestReadChangesObserver()));
        }
        
        
        static ItemRequestReadRepository ProvideInMemoryItemRequestReadRepository() {
            return Provider.GetOrInstanciate<ItemRequestReadRepository>(() => new InMemoryItemRequestReadRepository());
        }

        /// <summary>
        /// This returns one Log tagged "ItemRequest", cached by its type. ItemRequestLog's static
        /// constructor obtains it here.
        /// </summary>
        public static Log ProvideLog() {
            return Provider.GetOrInstanciate<Log>(() => new Log("ItemRequest"));
        }
        
        /// <summary>
        /// This value is not cached through Provider; each call reads the current texts from the
        /// I18N singleton.
        /// </summary>
        public static I18nTexts ProvideI18nTexts() {
            return I18N.GetInstance().i18nTexts;
        }

        /// <summary>
        /// Like the texts above, the toast is read from its own singleton on every call instead of
        /// being cached here.
        /// </summary>
        public static IToast ProvideToast() {
            return ToastProvider.GetInstance().Toast;
        }

        /// <summary>
        /// CreateItemRequest captures MessagesService when it is constructed. If this runs before
        /// MessagesService is registered, the cached use case keeps the default value returned by
        /// Provider.Get.
        /// </summary>
        public static CreateItemRequest ProvideCreateItemRequest() {
            return Provider.GetOrInstanciate<CreateItemRequest>(() => new CreateItemRequest(ProvideMessageService(), ProvideToast(),
                ProvideI18nTexts()));
        }

        public static GetRemainingTimeToNewItemRequest ProvideGetRemainingTimeToNewItemRequest() {
            return Provider.GetOrInstanciate<GetRemainingTimeToNewItemRequest>(() =>
                new GetRemainingTimeToNewItemRequest(ProvideDateOfNextItemRequestedRepository()));
        }
        
        /// <summary>
        /// This use case combines both repositories with both change streams. The item-request
        /// stream is a ReplaySubject, while the read stream is a plain Subject that replays nothing
        /// to late subscribers.
        /// </summary>
        public static GetUnreadItemRequestCount ProvideGetUnreadItemRequestCount() {
            return Provider.GetOrInstanciate<GetUnreadItemRequestCount>(() =>
                new GetUnreadItemRequestCount(ProvideItemRequestReadRepository(), ProvideItemRequestRepository(),
                    ProvideItemRequestChangesObservable(), ProvideItemRequestReadChangesObservable()));
        }

        /// <summary>
        /// The two constructors that receive this repository get the same in-memory instance, so
        /// both see one stored date.
        /// </summary>
        public static DateOfNextItemRequestRepository ProvideDateOfNextItemRequestedRepository() {
            return Provider.GetOrInstanciate<DateOfNextItemRequestRepository>(() =>
                new InMemoryDateOfNextItemRequestRepository());
        }

        /// <summary>
        /// Unlike the other methods, this only looks up an instance and never creates one.
        /// Provider.Get returns default(T) when nothing is stored, so
        /// Provider.Set&lt;MessagesService&gt; must run before any provider that depends on it is
        /// first called.
        /// </summary>
        public static MessagesService ProvideMessageService() {
            return Provider.Get<MessagesService>();
        }

        public static ContributeItemRequest ProvideContributeItemRequest() {
            return Provider.GetOrInstanciate<ContributeItemRequest>(() =>
                new ContributeItemRequest(ProvideMessageService(), ProvideItemRequestRepository()));
        }

        /// <summary>
        /// The notification subject is passed as the concrete Subject.
        /// ProvideItemRequestNotificationObservable resolves the same cached instance, so readers
        /// there see what is pushed here.
        /// </summary>
        public static CreateItemRequestNotification ProvideCreateItemRequestNotification() {
            return Provider.GetOrInstanciate<CreateItemRequestNotification>(() =>
                new CreateItemRequestNotification(ProvideItemRequestNotificationRepository(),
                    ProvideItemRequestNotificationSubject()));
        }

        public static IObservable<ItemRequestNotification> ProvideItemRequestNotificationObservable() {
            return ProvideItemRequestNotificationSubject();
        }
        
        static Subject<ItemRequestNotification> ProvideItemRequestNotificationSubject() {
            return Provider.GetOrInstanciate<Subject<ItemRequestNotification>>(() => new Subject<ItemRequestNotification>());
        }

        /// <summary>
        /// Building Init constructs five background components: request updates, expirations,
        /// next-creation time, completed/cancelled tracking and notification tracking. It also
        /// builds, transitively, every repository and subject they depend on.
        /// </summary>
        public static Init ProvideInit() {
            return Provider.GetOrInstanciate<Init>(() =>
                new Init(ProvideListenToItemRequestUpdates(), ProvideListenToItemRequestExpires(),
                    ProvideListenTimeToNextItemRequestCreation(), ProvideTrackCompletedAndCancelledItemRequest(),
                    ProvideTrackItemRequestNotifications()));
        }

        /// <summary>
        /// This receives the remaining-time subject that SaveTimeToNextItemRequestCreation also
        /// receives, so both use one stream. It runs on UniRx's AsyncConversions scheduler.
        /// </summary>
        static TrackItemRequestNotifications ProvideTrackItemRequestNotifications() {
            return Provider.GetOrInstanciate<TrackItemRequestNotifications>(() =>
                new TrackItemRequestNotifications(ProvideRemainingTimeChangedSubject(),
                    ProvideCreateItemRequestNotification(), Scheduler.DefaultSchedulers.AsyncConversions));
        }

        /// <summary>
        /// Notification records use a PlayerPrefs-backed repository. Requests, reads, next-request
        /// dates and button positions are kept in memory instead.
        /// </summary>
        static ItemRequestNotificationRepository ProvideItemRequestNotificationRepository() {
            return Provider.GetOrInstanciate<ItemRequestNotificationRepository>(() => new PlayerPrefsItemRequestNotificationRepository());
        }

        /// <summary>
        /// This shares one ListenItemRequestService instance with ListenToItemRequestUpdates. It
        /// also receives the analytics subject that ProvideItemRequestAnalyticsEventsObservable
        /// exposes.
        /// </summary>
        static TrackCompletedAndCancelledItemRequest ProvideTrackCompletedAndCancelledItemRequest() {
            return Provider.GetOrInstanciate<TrackCompletedAndCancelledItemRequest>(() =>
                new TrackCompletedAndCancelledItemRequest(ProvideListenToItemRequestUpdatesService(),
                    ProvideItemRequestAnalyticsEventsSubject()));
        }

        /// <summary>
        /// This gets the shared request repository together with the cached DeleteItemRequest, so
        /// both act on the same storage.
        /// </summary>
        static ClearItemRequestsWhenUserGetsConnected ProvideClearItemRequestsWhenUserGetsConnected() {
            return Provider.GetOrInstanciate<ClearItemRequestsWhenUserGetsConnected>(() =>
                new ClearItemRequestsWhenUserGetsConnected(ProvideMessageService(), ProvideItemRequestRepository(),
                    ProvideDeleteItemRequest()));
        }
        
        /// <summary>
        /// This receives the full read-change subject, not just an observer view. It also gets the
        /// item-request change stream and the time-based scheduler.
        /// </summary>
        static ClearItemRequestReadsWhenUserGetsConnected ProvideClearItemRequestReadsWhenUserGetsConnected() {
            return Provider.GetOrInstanciate<ClearItemRequestReadsWhenUserGetsConnected>(() =>
                new ClearItemRequestReadsWhenUserGetsConnected(ProvideMessageService(),
                    ProvideItemRequestReadRepository(), ProvideItemRequestReadChangesSubject(),
                    ProvideItemRequestChangesObservable(), Scheduler.DefaultSchedulers.TimeBasedOperations));
        }

        /// <summary>
        /// The change subject is passed here only as an IObserver, through which this component can
        /// publish into the stream that the Get… use cases below observe.
        /// </summary>
        static ListenToItemRequestUpdates ProvideListenToItemRequestUpdates() {
            return Provider.GetOrInstanciate<ListenToItemRequestUpdates>(() =>
                new ListenToItemRequestUpdates(ProvideListenToItemRequestUpdatesService(),
                    ProvideItemRequestRepository(), ProvideItemRequestChangesObserver()));
        }

        /// <summary>
        /// This observes the shared change stream, which DeleteItemRequest also receives. It
        /// queries expired and soonest-to-expire requests through use cases built over the shared
        /// repository.
        /// </summary>
        static ListenToItemRequestExpires ProvideListenToItemRequestExpires() {
            return Provider.GetOrInstanciate<ListenToItemRequestExpires>(() =>
                new ListenToItemRequestExpires(ProvideItemRequestChangesObservable(),
                    ProvideGetAllItemRequestExpired(), ProvideGetFirstItemRequestToExpire(),
                    ProvideDeleteItemRequest(), Scheduler.DefaultSchedulers.TimeBasedOperations));
        }

        static GetAllItemRequestExpired ProvideGetAllItemRequestExpired() {
            return Provider.GetOrInstanciate<GetAllItemRequestExpired>(() =>
                new GetAllItemRequestExpired(ProvideItemRequestRepository(), Scheduler.DefaultSchedulers.AsyncConversions));
        }

        static GetFirstItemRequestToExpire ProvideGetFirstItemRequestToExpire() {
            return Provider.GetOrInstanciate<GetFirstItemRequestToExpire>(() =>
                new GetFirstItemRequestToExpire(ProvideItemRequestRepository(),
                    Scheduler.DefaultSchedulers.AsyncConversions));
        }

        /// <summary>
        /// This observer view and the observable view below both return the ReplaySubject cached by
        /// ProvideItemRequestChangesSubject. Events pushed through one reach subscribers of the
        /// other.
        /// </summary>
        static IObserver<ItemRequestEvent> ProvideItemRequestChangesObserver() {
            return ProvideItemRequestChangesSubject();
        }

        public static IObservable<ItemRequestEvent> ProvideItemRequestChangesObservable() {
            return ProvideItemRequestChangesSubject();
        }

        /// <summary>
        /// This subject is keyed by ISubject&lt;ItemRequestEvent&gt;. Requesting it from Provider
        /// with any other type argument would create a second, disconnected subject.
        /// </summary>
        static ISubject<ItemRequestEvent> ProvideItemRequestChangesSubject() {
            return Provider.GetOrInstanciate<ISubject<ItemRequestEvent>>(() =>
                new ReplaySubject<ItemRequestEvent>(TimeSpan.FromSeconds(ReplayItemRequestsWindowInSeconds)));
        }

        /// <summary>
        /// This is the write side of the read-change stream; MarkItemRequestAsRead and
        /// DeleteItemRequest receive it.
        /// </summary>
        static IObserver<ItemRequestReadEvent> ProvideItemRequestReadChangesObserver() {
            return ProvideItemRequestReadChangesSubject();
        }

        static IObservable<ItemRequestReadEvent> ProvideItemRequestReadChangesObservable() {
            return ProvideItemRequestReadChangesSubject();
        }

        /// <summary>
        /// This is a plain Subject, so read events reach only subscribers that are present when the
        /// events are emitted.
        /// </summary>
        static Subject<ItemRequestReadEvent> ProvideItemRequestReadChangesSubject() {
            return Provider.GetOrInstanciate<Subject<ItemRequestReadEvent>>(() =>
                new Subject<ItemRequestReadEvent>());
        }

        /// <summary>
        /// This instance is cached under the abstract ListenItemRequestService key, so both of its
        /// consumers get the same message-backed instance.
        /// </summary>
        static ListenItemRequestService ProvideListenToItemRequestUpdatesService() {
            return Provider.GetOrInstanciate<ListenItemRequestService>(() =>
                new ListenItemRequestMessagesService(ProvideMessageService()));
        }

        static ListenTimeToNextItemRequestCreationServiceMessagesService ProvideListenTimeToNextItemRequestCreationMessagesService() {
            return Provider.GetOrInstanciate<ListenTimeToNextItemRequestCreationServiceMessagesService>(() =>
                new ListenTimeToNextItemRequestCreationServiceMessagesService(ProvideMessageService()));
        }

        /// <summary>
        /// This builds SaveTimeToNextItemRequestCreation from three pieces: the message-based
        /// listen service, the shared next-request date repository and the remaining-time subject.
        /// </summary>
        static SaveTimeToNextItemRequestCreation ProvideListenTimeToNextItemRequestCreation() {
            return Provider.GetOrInstanciate<SaveTimeToNextItemRequestCreation>(() =>
                new SaveTimeToNextItemRequestCreation(ProvideListenTimeToNextItemRequestCreationMessagesService(),
                    ProvideDateOfNextItemRequestedRepository(), ProvideRemainingTimeChangedSubject()));
        }

        /// <summary>
        /// This receives both repositories, the full change subject and the read-change observer.
        /// It is cached, so the expiry listener and any public caller get the same instance.
        /// </summary>
        public static DeleteItemRequest ProvideDeleteItemRequest() {
            return Provider.GetOrInstanciate<DeleteItemRequest>(() =>
                new DeleteItemRequest(ProvideItemRequestRepository(), ProvideItemRequestReadRepository(),
                    ProvideItemRequestChangesSubject(), ProvideItemRequestReadChangesObserver()));
        }

        /// <summary>
        /// This subject is keyed by the ISubject type. Going through this method, rather than
        /// another type argument, is what reaches the instance shared with the notification
        /// tracker.
        /// </summary>
        public static ISubject<ItemRequestRemainingTimeChangedEvent> ProvideRemainingTimeChangedSubject() {
            return Provider.GetOrInstanciate<ISubject<ItemRequestRemainingTimeChangedEvent>>(() =>
                new Subject<ItemRequestRemainingTimeChangedEvent>());
        }

        public static IObservable<AnalyticsEvent> ProvideItemRequestAnalyticsEventsObservable() {
            return ProvideItemRequestAnalyticsEventsSubject();
        }

        /// <summary>
        /// This is keyed by the concrete Subject&lt;AnalyticsEvent&gt; type even though the return
        /// type is ISubject. The observable accessor, the completed/cancelled tracker and
        /// TrackItemRequestNotificationAnalyticsEvent all route through here and so share one
        /// subject.
        /// </summary>
        public static ISubject<AnalyticsEvent> ProvideItemRequestAnalyticsEventsSubject() {
            return Provider.GetOrInstanciate<Subject<AnalyticsEvent>>(() => new Subject<AnalyticsEvent>());
        }

        public static TrackItemRequestNotificationAnalyticsEvent ProvideTrackItemRequestNotificationAnalyticsEvent() {
            return Provider.GetOrInstanciate<TrackItemRequestNotificationAnalyticsEvent>(() =>
                new TrackItemRequestNotificationAnalyticsEvent(ProvideItemRequestAnalyticsEventsSubject()));
        }

        /// <summary>
        /// The Get… use cases from here on each wrap the same replaying change stream. A
        /// subscription made within one second of an event still receives that event.
        /// </summary>
        public static GetContributionsToClaimAsContributor ProvideGetContributionsToClaimAsContributor() {
            return Provider.GetOrInstanciate<GetContributionsToClaimAsContributor>(() =>
                new GetContributionsToClaimAsContributor(ProvideItemRequestChangesObservable()));
        }

        public static GetItemRequestUpdates ProvideGetItemRequestUpdates() {
            return Provider.GetOrInstanciate<GetItemRequestUpdates>(() =>
                new GetItemRequestUpdates(ProvideItemRequestChangesObservable()));
        }

        public static GetItemRequestToClaim ProvideGetItemRequestToClaim() {
            return Provider.GetOrInstanciate<GetItemRequestToClaim>(() =>
                new GetItemRequestToClaim(ProvideItemRequestChangesObservable()));
        }

        public static GetItemRequestDeleted ProvideGetItemRequestDeleted() {
            return Provider.GetOrInstanciate<GetItemRequestDeleted>(() =>
                new GetItemRequestDeleted(ProvideItemRequestChangesObservable()));
        }

        public static GetPartialItemRequestToClaim ProvideGetItemPartialRequestToClaim() {
            return Provider.GetOrInstanciate<GetPartialItemRequestToClaim>(() =>
                new GetPartialItemRequestToClaim(ProvideItemRequestChangesObservable()));
        }

        /// <summary>
        /// This receives the same PlayerPrefs-backed notification repository instance that
        /// CreateItemRequestNotification receives. It uses the AsyncConversions scheduler.
        /// </summary>
        public static GetItemRequestNotifications ProvideGetSchedulableNotification() {
            return Provider.GetOrInstanciate<GetItemRequestNotifications>(() =>
                new GetItemRequestNotifications(ProvideItemRequestNotificationRepository(),
                    Scheduler.DefaultSchedulers.AsyncConversions));
        }

        public static SetButtonPositionToContributionEvent ProvideSetButtonPositionToContributionEvent() {
            return Provider.GetOrInstanciate<SetButtonPositionToContributionEvent>(() =>
                new SetButtonPositionToContributionEvent(ProvideButtonPositionRepository()));
        }

        public static SaveContributeButtonPosition ProvideSaveContributeButtonPosition() {
            return Provider.GetOrInstanciate<SaveContributeButtonPosition>(() =>
                new SaveContributeButtonPosition(ProvideButtonPositionRepository()));
        }

        /// <summary>
        /// SetButtonPositionToContributionEvent and SaveContributeButtonPosition both receive this
        /// one cached in-memory repository.
        /// </summary>
        static ContributeButtonPositionRepository ProvideButtonPositionRepository() {
            return Provider.GetOrInstanciate<ContributeButtonPositionRepository>(() =>
                new InMemoryContributeButtonPositionRepository());
        }
    }
}
