/*
 * Sends an XMPP ping tagged with a fresh GUID and emits one Unit when the matching pong arrives on
 * the shared ping stream. It errors if no matching pong arrives within two seconds.
 */
using System.Xml.Serialization;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Connections.Reconnection;
using Quadevel.Core.Infrastructure.XMPP.Ping;
using Quadevel.Core.Utils;
using Quadevel.Core.Domain.Connections;
using Quadevel.Core.Domain;
using UniRx;
using Ubiety;
using System;
using Ubiety.Common;
using Ubiety.Core.Iq;
using Ubiety.States;
using Ubiety.Infrastructure;
using Quadevel.Core.Events;
using Quadevel.Core.Infrastructure.Utils;

namespace Quadevel.Core.Infrastructure.Connections
{
    public class XmppPingService : PingService
    {
        private const int PingTimeOut = 2000;
        private readonly IObservable<PingResult> pingObservable;

        public XmppPingService(IObservable<PingResult> pingObservable)
        {
            this.pingObservable = pingObservable;
        }

        public IObservable<Unit> Ping()
        {
            // The GUID is fixed for each call to Ping, so resubscribing to the returned observable
            // sends another ping with the same id.
            var guid = StringUtils.nextGUID();
            return pingObservable
                        .First(ping => ping.Is(guid))
                        .Do(ping =>
                        {
                            QuadeVelLog.Info(this, "Pong");
                        })
                        .Timeout(TimeSpan.FromMilliseconds(PingTimeOut))
                        .AsUnitObservable()
                        .DoOnSubscribe(() =>
                        {
                            // The ping is written when the observable is subscribed, not when Ping
                            // is called.
                            DoPing(guid);
                        });

        }

        private void DoPing(string trackingId)
        {
            QuadeVelLog.Info(this, "Ping");
            // Writes directly to the shared protocol socket, using the GUID as the tracking id.
            ProtocolState.Socket.Write(PingIq.BuildForRequest(trackingId));
        }
    }
}
