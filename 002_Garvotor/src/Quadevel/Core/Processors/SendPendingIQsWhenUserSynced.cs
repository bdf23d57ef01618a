/*
 * Retries pending IQ sends through the IqSender each time a sync event arrives. The retry runs on
 * the async conversion scheduler. The event value is ignored, and Start returns a Stopable holding
 * the one subscription.
 */
using UniRx;
using Quadevel.Core.Actions;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Infrastructure.XMPP;

namespace Quadevel.Core.Processors
{
    public class SendPendingIQsWhenUserSynced : Startable
    {
        private readonly IqSender iqSender;
        private readonly IObservable<SyncEvent> syncObservable;

        public SendPendingIQsWhenUserSynced(IqSender iqSender, IObservable<SyncEvent> syncObservable)
        {
            this.iqSender = iqSender;
            this.syncObservable = syncObservable;
        }
        
        public Stopable Start()
        {
            return new Stopable(
                syncObservable.ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                    .Subscribe((SyncEvent _) => { iqSender.Retry(); })
            );
        }
    }
}
