/*
 * Sends a sync request whenever the connection reports it is authenticated, and raises the core
 * sync-ok event whenever a sync event arrives. The sync time is the last update of the newest
 * stored message, or zero when none is stored. That time is kept in the date field, which both
 * subscriptions share, so sync-ok reports the value used by the latest request.
 */
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using UniRx;
using Functional.Maybe;
using Quadevel.Core.Actions;
using Quadevel.Core.Events;
using Quadevel.Core.Events.Params;

namespace Quadevel.Core.Processors
{
  public class SendSyncWhenUserIsAuthenticated : Startable
  {
    private const long DefaultSyncTime = 0L;

    private readonly IObservable<ConnectionEvent> connectionObservable;
    private readonly MessageRepository messageRepository;
    private readonly ICoreEvents coreEvents;
    private readonly IObservable<SyncEvent> syncObservable;
    private readonly ISyncService syncService;
    /// <summary>
    /// SendSync writes this on the async scheduler, and the sync subscription reads it. A sync
    /// event that arrives before any authentication reports 0.
    /// </summary>
    private long date;

    public SendSyncWhenUserIsAuthenticated(IObservable<ConnectionEvent> connectionObservable, ISyncService syncService, MessageRepository messageRepository, ICoreEvents coreEvents, IObservable<SyncEvent> syncObservable)
    {
      this.connectionObservable = connectionObservable;
      this.syncService = syncService;
      this.messageRepository = messageRepository;
      this.coreEvents = coreEvents;
      this.syncObservable = syncObservable;
    }
      
    public Stopable Start()
    {
      var disposableConnection = connectionObservable
        .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
        .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
        .Where((ConnectionEvent connectionEvent) => connectionEvent.IsAuthenticated())
        .Subscribe((ConnectionEvent e) =>
        {
          SendSync();
        });
      
      // This subscription has no scheduler or filter, so it runs on whatever thread raises the
      // sync event.
      var syncDisposable = syncObservable.Subscribe(_ =>
      {
        coreEvents.OnSyncOk(SyncOkEventParams.GetSyncOkEventParams(date));
      });
      
      return new Stopable(disposableConnection, syncDisposable);
    }

    private void SendSync()
    {
      date = messageRepository.FindLastMessage().Select(m => m.GetLasUpdate()).OrElse(DefaultSyncTime);
      syncService.SendSync(date);
    }
  }
}
