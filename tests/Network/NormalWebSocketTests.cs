/*
 * Checks NormalWebSocket against a small .NET WebSocket echo server on a free local port. The
 * server runs on a background thread and records every text it hears. The client's streams record
 * the open, the echoes and the close, and RunFramesUntil pumps frames until each expected event
 * arrives. A second test flushes the client's send cache while there is no connection and shows
 * the texts are still there for a later send action.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Garvotor.Platform.WebSockets;
using UniRx;
using Xunit;
using static Tests.Helpers;

namespace Tests.Network
{
    public class NormalWebSocketTests
    {
        [Fact]
        public void TextCachedWhileClosedGoesOutOnOpenAnswersArriveAndTheCloseIsReported()
        {
            int port = FreePort();
            var listener = new HttpListener();
            // HttpListener needs a prefix that ends in a slash; the client connects to the same
            // path over ws.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/chat/");
            listener.Start();
            var heard = new List<string>();
            // A background thread cannot keep the test process alive if Echo never returns.
            var server = new Thread(() => Echo(listener, heard)) { IsBackground = true };
            server.Start();

            var socket = new NormalWebSocket().Config("ws://127.0.0.1:" + port + "/chat/");
            var opened = false;
            var messages = new List<string>();
            WebSocketSharp.CloseEventArgs closed = null;
            socket.OpenStream.Subscribe(_ => opened = true);
            socket.MessageStream.Subscribe(response => messages.Add(response.Data));
            socket.CloseStream.Subscribe(e => closed = e);

            // Sent before Connect, so the text must wait in the cache and go out once the socket
            // opens.
            socket.Send("hello");
            socket.Connect();
            // The first echo can only arrive after the open, which makes the open assertions below
            // meaningful.
            RunFramesUntil(() => messages.Count == 1, 5000);
            Assert.True(opened);
            Assert.True(socket.IsConnected);
            socket.Send("again");
            RunFramesUntil(() => messages.Count == 2, 5000);
            socket.Disconnect();
            // The close is reported asynchronously, so frames are pumped until the close event
            // sets closed.
            RunFramesUntil(() => closed != null, 5000);

            Assert.Equal(new[] { "echo hello", "echo again" }, messages);
            Assert.Equal(new[] { "hello", "again" }, heard);
            // 1000 is the WebSocket normal closure code, the same as the NormalClosure that Echo
            // sends back.
            Assert.Equal(1000, closed.Code);
            Assert.False(socket.IsConnected);
            // Echo returns only after it answers the client's close, so the join shows the close
            // handshake reached the server.
            Assert.True(server.Join(5000));
            listener.Stop();
        }

        [Fact]
        public void AFlushWhileTheConnectionIsDownEndsAndKeepsTheTextForTheNextOpen()
        {
            var socket = new NormalWebSocket();
            socket.Send("hello");
            socket.Send("again");

            // The flush runs on its own thread with a joined timeout, so a flush that blocks fails
            // the test instead of hanging it.
            var flush = new Thread(() => socket.Cache.SendAll()) { IsBackground = true };
            flush.Start();

            Assert.True(flush.Join(5000));
            Assert.False(socket.IsConnected);
            var resent = new List<string>();
            // Replacing the send action collects what the cache still holds: both texts, in the
            // order they were sent.
            socket.Cache.SetSendAction(resent.Add);
            socket.Cache.SendAll();
            Assert.Equal(new[] { "hello", "again" }, resent);
        }

        /// <summary>
        /// A WebSocket server of .NET for one client: answers each text with "echo " and the text,
        /// and answers the client's close.
        /// </summary>
        private static void Echo(HttpListener listener, List<string> heard)
        {
            // GetContext blocks until the one client's upgrade request arrives;
            // AcceptWebSocketAsync is given no subprotocol.
            HttpListenerContext context = listener.GetContext();
            System.Net.WebSockets.WebSocket socket = context.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket;
            var buffer = new byte[4096];
            while (true)
            {
                // Each receive is taken as one whole text; EndOfMessage is not checked, and the
                // test's short texts are read into a 4096-byte buffer.
                WebSocketReceiveResult result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), System.Threading.CancellationToken.None).GetAwaiter().GetResult();
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    // The client's close is answered with NormalClosure, which ends the handshake
                    // and the loop.
                    socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", System.Threading.CancellationToken.None).GetAwaiter().GetResult();
                    return;
                }
                string text = Encoding.UTF8.GetString(buffer, 0, result.Count);
                heard.Add(text);
                byte[] answer = Encoding.UTF8.GetBytes("echo " + text);
                socket.SendAsync(new ArraySegment<byte>(answer), WebSocketMessageType.Text, true, System.Threading.CancellationToken.None).GetAwaiter().GetResult();
            }
        }
    }
}
