/*
 * Writes a stanza to the protocol socket only when the protocol is in its running state, the
 * socket is connected and the session is authenticated. In any other state it throws
 * CanNotSendStanzaException, which IqSender catches and logs.
 */
using Ubiety.Common;
using Ubiety.States;

namespace Quadevel.Core.Infrastructure.XMPP
{
    public static class StanzaSender
    {
        public static void Send(Stanza stanza)
        {
            if(!CanSendStanza())
                 throw new CanNotSendStanzaException();

            ProtocolState.Socket.Write(stanza);
        }
        private static bool CanSendStanza()
        {
            return ProtocolState.State is RunningState &&
            ProtocolState.Socket.Connected &&
            ProtocolState.Authenticated;          
        }
        public class CanNotSendStanzaException : System.Exception { }
    }
}
