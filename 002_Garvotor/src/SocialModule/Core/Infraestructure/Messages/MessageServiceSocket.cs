/*
 * Adapts a NormalWebSocket to the Socket interface used by the messaging layer. Connect configures
 * and opens the socket and returns a one-shot open signal. It keeps the url and credentials so
 * that Reconnect can clear the cache, drop the connection and connect again with the same values.
 * Incoming frames are exposed as their raw text, and outgoing requests are serialized to JSON
 * before sending. Traffic is logged, except for frames containing pong and requests typed ping.
 */
using UniRx;
using Garvotor.Platform.WebSockets;
using System;
using WebSocketSharp;
using SocialModule.Core.Infraestructure.Utils;

namespace SocialModule.Core.Infraestructure.Messages
{
    public class MessageServiceSocket : Socket
    {
        private readonly NormalWebSocket normalWebSocket;
        private string url;
        private string username;
        private string password;

        public MessageServiceSocket(NormalWebSocket normalWebSocket)
        {
            this.normalWebSocket = normalWebSocket;
            // Subscribes once, in the constructor, purely for logging; any incoming frame whose
            // text contains pong is not logged.
            this.normalWebSocket.MessageStream.Subscribe(message =>
            {
                if (!message.Data.Contains("pong"))
                    SocialModuleLog.Info(this, "WEBSOCKET - message arrived " + message.Data);
            });
        }

        public IObservable<Unit> Connect(string url, string username, string password)
        {
            SocialModuleLog.Info(this, "WEBSOCKET - "+"Conectando Socket url:" + url + "  username:" + username);
            // Logs the message of each error the socket reports.
            normalWebSocket.ErrorStream.Subscribe(args => SocialModuleLog.Info(this, "WEBSOCKET - normalWebSocket ErrorStream: " + args.Message));
            // Listens before connecting: the socket may open before the caller subscribes.
            var opened = new ReplaySubject<Unit>(1);
            // First ends the listening after the first open, and the ReplaySubject of size one
            // keeps that single signal. A caller that subscribes after the socket has opened still
            // receives it. If the socket never opens, the returned observable never emits and has
            // no timeout here.
            normalWebSocket.OpenStream
                .Do(_ => SocialModuleLog.Info(this, "WEBSOCKET - "+"normalWebSocket OpenStream "))
                .First()
                .Subscribe(opened);
            normalWebSocket.Config(url);
            normalWebSocket.Connect(username, password);
            // Stored only after connecting, for Reconnect; calling Reconnect before any Connect
            // passes null url and credentials.
            this.url = url;
            this.username = username;
            this.password = password;

            return opened;
        }

        public IObservable<Unit> Reconnect()
        {
            SocialModuleLog.Info(this,"WEBSOCKET - "+"Reconnecting ");
            // Clears the cache and disconnects before connecting again with the stored values; the
            // returned observable is the new connection's open signal.
            normalWebSocket.Cache.Clear();
            normalWebSocket.Disconnect();
            return Connect(url, username, password);
        }

        public IObservable<string> MessagesStream()
        {
            // Each frame is reduced to its Data text; parsing into typed responses happens in the
            // message service.
            return normalWebSocket.MessageStream.Select(ParseMessage);
        }

        public void Send(Request request)
        {
            string jsonMessage = Serializer.Serialize(request);
            // Requests typed ping are still sent, only not logged.
            if (!"ping".Equals(request.type)){
                SocialModuleLog.Info(this, "WEBSOCKET OUT - message  " + jsonMessage);
            }
            normalWebSocket.Send(jsonMessage);
        }

        public IObservable<Unit> CloseStream()
        {
            return normalWebSocket.CloseStream.AsUnitObservable();
        }

        public void Disconnect()
        {
            normalWebSocket.Disconnect();
        }

        public void ClearCache()
        {
            normalWebSocket.Cache.Clear();
        }

        private static string ParseMessage(SocketResponse data)
        {
            return data.Data;
        }
    }
}
