/*
 * Immutable snapshot of four connection flags that decides whether a reconnect attempt is due.
 * ShouldReconnect reads only the credentials flag and the two XMPP flags; HasInternet appears only
 * in ToString.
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
using Ubiety.Common;
using Ubiety.Core.Iq;
using Ubiety.States;
using Ubiety.Infrastructure;
using Quadevel.Core.Events;
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Events.Params;

namespace Quadevel.Core.Infrastructure.Connections
{
    public struct QuadeVelConnectionState
    {
        private readonly bool HasInternet;
        private readonly bool HasCredentials;
        private readonly bool XmppIsConnecting;
        private readonly bool XmppIsConnected;

        public QuadeVelConnectionState(bool hasInternet, bool hasCredentials, bool xmppIsConnecting, bool xmppIsConnected)
        {
            HasInternet = hasInternet;
            HasCredentials = hasCredentials;
            XmppIsConnecting = xmppIsConnecting;
            XmppIsConnected = xmppIsConnected;
        }
        public bool ShouldReconnect
        {
            // True only when credentials exist and XMPP is neither connecting nor connected. For
            // example, credentials=true, connecting=false and connected=false gives true, while a
            // true connecting or connected flag gives false.
            get { return HasCredentials && !XmppIsConnecting && !XmppIsConnected; }
        }
        public override string ToString()
        {
            return $"HasInternet='{HasInternet}' HasCredentials='{HasCredentials}' XmppIsConnecting='{XmppIsConnecting}' XmppIsConnected='{XmppIsConnected}' ShouldReconnect='{ShouldReconnect}'";
        }
    }
}
