// Stands in for Ubiety's States.ProtocolState: the one XMPP session of the program (its socket,
// settings, authentication and current state).
using Ubiety.Common;
using Ubiety.Infrastructure;

namespace Ubiety.States
{
    public static class ProtocolState
    {
        private static readonly object restartLock = new object();
        private static bool restart;

        static ProtocolState()
        {
            State = new DisconnectState();
            Socket = new AsyncSocket();
            Settings = new XmppSettings();
        }

        public static State State { get; set; }

        public static AsyncSocket Socket { get; internal set; }

        public static XmppSettings Settings { get; internal set; }

        public static bool Authenticated { get; internal set; }

        internal static Xmpp Client { get; set; }

        public static bool IsDisconnected()
        {
            return State is DisconnectState;
        }

        /// <summary>
        /// Closes the socket, if any, and starts again from the disconnected state.
        /// </summary>
        public static void Disconnect()
        {
            Socket.Close();
            Authenticated = false;
            State = new DisconnectState();
        }

        /// <summary>
        /// Asks the reader to start a new stream on the same socket once the current stanza is handled.
        /// </summary>
        internal static void Restart()
        {
            lock (restartLock)
            {
                restart = true;
            }
        }

        internal static bool TakeRestart()
        {
            lock (restartLock)
            {
                bool asked = restart;
                restart = false;
                return asked;
            }
        }

        internal static void Error(string message, ErrorType type, ErrorSeverity severity)
        {
            if (Client != null)
            {
                Client.RaiseError(new ErrorEventArgs(message, type, severity));
            }
        }
    }
}
