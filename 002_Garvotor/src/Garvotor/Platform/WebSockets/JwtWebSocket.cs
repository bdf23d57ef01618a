/*
 * Wraps a plain socket so that each outgoing message is checked as JSON and signed with the key
 * from the connection details, and each incoming message is decoded with that key. Messages sent
 * while disconnected are queued unsigned in the inner socket's cache. The cache's send action
 * points back at Send, so flushed messages are validated and signed on the way out. Config must
 * run before anything is sent or received, because the signing key is read from the stored
 * details.
 */
using System;
using Garvotor.JWT;
using Garvotor.Platform.Connections;
using Garvotor.Platform.WebSockets;
using Functional.Maybe;
using Newtonsoft.Json.Linq;
using UniRx;
using Unit = UniRx.Unit;
using WebSocketSharp;

namespace Garvotor.Platform.WebSockets
{
    public class JwtWebSocket : IWebSocket
    {
        private NormalWebSocket socket;
        private ConnectionDetails details;

        public JwtWebSocket()
        {
            socket = CreateNormalSocket();
        }

        /// <summary>
        /// The key is read from details as each message arrives, so a later Config changes the key
        /// used for later messages.
        /// </summary>
        public IObservable<SocketResponse> MessageStream { get { return socket.MessageStream.Select(DecodeResponse); } }
        public IObservable<Unit> OpenStream { get { return socket.OpenStream; } }
        public IObservable<CloseEventArgs> CloseStream { get { return socket.CloseStream; } }
        public IObservable<ErrorEventArgs> ErrorStream { get { return socket.ErrorStream; } }

        public void Config(ConnectionDetails details)
        {
            this.details = details;
            socket.Config(details.url);
        }

        public bool IsConnected { get { return socket.IsConnected; } }

        public void Connect()
        {
            socket.Connect();
        }

        public void Disconnect()
        {
            socket.Disconnect();
        }

        public void Send(string message)
        {
            AssertValidJSONString(message);
            // When connected, the signed form is sent. Otherwise the raw message is cached and
            // signed only when the cache replays it.
            IsConnected.ToMaybe().DoWhenTrue(
                () => socket.Send(EncodeMessage(message)),
                () => socket.Cache.Add(message)
            );
        }

        private NormalWebSocket CreateNormalSocket()
        {
            socket = new NormalWebSocket();
            socket.Cache.SetSendAction(Send);
            return socket;
        }

        private string EncodeMessage(string message)
        {
            return Encoder.Encode(message, details.signingKey);
        }

        private SocketResponse DecodeResponse(SocketResponse response)
        {
            return new SocketResponse(Decoder.DecodeIntoString(response.Data, details.signingKey));
        }

        private static void AssertValidJSONString(string json)
        {
            try {
                JToken _ = JToken.Parse(json);
            } catch (Exception) {
                // A parse failure of any exception type becomes InvalidJSONStringException, so the
                // parser's own error detail is dropped.
                throw new InvalidJSONStringException();
            }
        }
    }

    public class InvalidJSONStringException : Exception
    {
        public InvalidJSONStringException() : base("provided string must have a proper json format") {}
    }
}
