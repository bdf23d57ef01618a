/*
 * Sends sync requests and reports when they complete. SendSync writes an iq get whose sync query
 * holds a date. A later iq result whose sync query says result="ok" passes Filter, and
 * ProccessStanza then publishes an empty SyncEvent on the injected subject. The reply is matched
 * by namespace and result only, not by id.
 */
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Utils;
using System;
using UniRx;
using Ubiety.Core.Iq;
using Ubiety.States;
using Ubiety.Registries;
using Ubiety.Common;
using Ubiety.Core;

namespace Quadevel.Core.Infrastructure.Sync
{
    public class SyncXmppService : StanzaProccessor, ISyncService
    {
        private readonly MoreRepository moreRepository;
        private readonly Subject<SyncEvent> syncPublishSubject;

        public SyncXmppService(Subject<SyncEvent> syncPublishSubject)
        {
            this.syncPublishSubject = syncPublishSubject;
        }

        public void SendSync(long date)
        {
            // Observable.Start runs the build and the socket write on a UniRx scheduler, so the
            // caller does not wait; the bare Subscribe attaches no handlers.
            Observable.Start(() =>
            {
                var query = TagRegistry.GetTag<GenericTag>("query", "garvotor:iq:sync");
                // The date is sent as the decimal text of the long, so 1500 becomes "1500".
                query.SetAttribute("date", date.ToString());

                Iq iq = TagRegistry.GetIq<Iq>("iq", "jabber:client");
                iq.IqType = IqType.Get;
                iq.Payload = query;

                // Writes straight to the socket without StanzaSender's state checks, and nothing
                // is stored for IqSender.Retry.
                ProtocolState.Socket.Write(iq);
            }).Subscribe();
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            QuadeVelLog.Info(this, "SYNC OK");
            syncPublishSubject.OnNext(new SyncEvent());
        }

        public bool Filter(TagDefinition tag)
        {
            return StanzaFilter.IsSyncOk(tag);
        }

        internal class StanzaState
        {
            public StanzaState(string id, string trackingId)
            {
                Id = id;
                TrackingId = trackingId;
            }
            internal string Id { get; set; }
            internal string TrackingId { get; set; }
            internal bool IsCompleted { get; set; }
        }

    }
}
