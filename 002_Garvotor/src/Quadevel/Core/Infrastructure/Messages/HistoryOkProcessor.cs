/*
 * Signals that a history request has finished. Filter accepts iq results whose query child is in
 * the history namespace with result="ok", and ProccessStanza logs and emits Unit on the injected
 * observer without reading any data from the stanza.
 */
using System;
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using Quadevel.Core.Utils;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class HistoryOkProcessor : StanzaProccessor
    {
        private readonly IObserver<Unit> historyOkObserver;

        public HistoryOkProcessor(IObserver<Unit> historyOkObserver)
        {
            this.historyOkObserver = historyOkObserver;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            QuadeVelLog.Info(this, "HISTORY OK");
            historyOkObserver.OnNext(Unit.Default);
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsHistoryOk(stanza);
        }
    }
}
