// Stands in for Ubiety's Xmpp client and its settings: opens the session on a TCP socket in the
// background, raising OnConnected once it runs and OnError when something fails.
using System;
using System.Threading;
using Quadevel.Core.Configurations;
using Ubiety.Common;
using Ubiety.Infrastructure;
using Ubiety.Infrastructure.Stanzas;
using Ubiety.States;

namespace Ubiety
{
    public class Xmpp
    {
        private int opening;

        public Xmpp()
        {
            Settings = new XmppSettings();
        }

        public XmppSettings Settings { get; private set; }

        public event EventHandler<ErrorEventArgs> OnError;

        public event EventHandler OnConnected;

        public bool Connected
        {
            get { return ProtocolState.State is RunningState && ProtocolState.Socket.Connected; }
        }

        /// <summary>
        /// Connects to the server of Settings.Id, on the port XmppConfiguration.Init was given.
        /// </summary>
        public void Connect()
        {
            var socket = new AsyncSocket();
            ProtocolState.Client = this;
            ProtocolState.Settings = Settings;
            ProtocolState.Socket = socket;
            ProtocolState.Authenticated = false;
            ProtocolState.TakeRestart();
            ProtocolState.State = new ServerFeaturesState();
            // Opening the session counts as an outside operation, so the engine stand-in's next frame
            // waits for it (and the project's simulated-time timeouts don't run ahead of the server).
            EndOpening();
            Interlocked.Exchange(ref opening, 1);
            UnityEngine.FrameLoop.OperationStarted();
            new Thread(() => Run(socket)) { IsBackground = true }.Start();
        }

        public void Disconnect()
        {
            // The protocol state is the one session's: a client whose session a later Connect took leaves it alone.
            if (ProtocolState.Client != this)
            {
                return;
            }
            ProtocolState.Socket.End("</stream:stream>");
            ProtocolState.Disconnect();
        }

        internal void RaiseError(ErrorEventArgs error)
        {
            EventHandler<ErrorEventArgs> handler = OnError;
            if (handler != null)
            {
                handler(this, error);
            }
        }

        internal void RaiseConnected()
        {
            EndOpening();
            EventHandler handler = OnConnected;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void EndOpening()
        {
            if (Interlocked.Exchange(ref opening, 0) == 1)
            {
                UnityEngine.FrameLoop.OperationEnded();
            }
        }

        private void Run(AsyncSocket socket)
        {
            try
            {
                Read(socket);
            }
            finally
            {
                EndOpening();
            }
        }

        private void Read(AsyncSocket socket)
        {
            try
            {
                int port = XmppConfiguration.Port > 0 ? XmppConfiguration.Port : Settings.Port;
                socket.Connect(Settings.Id.Server, port);
            }
            catch (Exception e)
            {
                if (!socket.Closed)
                {
                    RaiseIfCurrent(socket, new ErrorEventArgs(e.Message, ErrorType.ConnectionFailed, ErrorSeverity.Reconnect));
                }
                return;
            }
            try
            {
                do
                {
                    socket.Write(StreamTags.Header(Settings.Id.Server));
                }
                while (ProtocolParser.ReadStream(socket) && !socket.Closed);
                if (!socket.Closed)
                {
                    socket.Close();
                    RaiseIfCurrent(socket, new ErrorEventArgs("The server closed the stream.", ErrorType.XmlError, ErrorSeverity.Disconnect));
                }
            }
            catch (Exception e)
            {
                if (!socket.Closed)
                {
                    socket.Close();
                    RaiseIfCurrent(socket, new ErrorEventArgs(e.Message, e is System.Xml.XmlException ? ErrorType.XmlError : ErrorType.ConnectionFailed, ErrorSeverity.Disconnect));
                }
            }
        }

        /// <summary>A socket a later Connect replaced is only closed: its end is no error of the session now open.</summary>
        private void RaiseIfCurrent(AsyncSocket socket, ErrorEventArgs error)
        {
            if (ProtocolState.Socket == socket)
            {
                RaiseError(error);
            }
        }
    }

    public class XmppSettings
    {
        public XmppSettings()
        {
            Port = 5222;
            AuthenticationTypes = MechanismType.Plain;
        }

        public JID Id { get; set; }

        public string Password { get; set; }

        public MechanismType AuthenticationTypes { get; set; }

        public int Port { get; set; }
    }
}
