/*
 * Runs a ConnectToJWTWebSocket against an in-process HttpListener that plays the accounts service,
 * the connections service and the socket server. The client gets an account, posts to connections
 * with the account secret to learn the socket URL and signing key, then sends JWT-signed messages.
 * The server decodes each one, answers with a signed reply, and drops the first connection, so the
 * client must reconnect, which repeats the connections request but not the account request. Server
 * counters and lists are written on listener threads and read by the test after RunFramesUntil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Garvotor.JWT;
using Garvotor.Platform.WebSockets;
using UniRx;
using UnityEngine;
using Xunit;
using CancellationToken = System.Threading.CancellationToken;
using Decoder = Garvotor.JWT.Decoder;
using Encoder = Garvotor.JWT.Encoder;
using static Tests.Helpers;

namespace Tests.Platform
{
    public class JwtWebSocketTests
    {
        /// <summary>
        /// The server signs and verifies with this key and hands it out in its connections answer.
        /// </summary>
        private const string SigningKey = "connection-key";

        [Fact]
        public void SocketGetsAnAccountSendsSignedMessagesReadsSignedAnswersAndReconnectsAfterAClose()
        {
            FrameLoop.Reset();
            var server = new Server();
            var answers = new List<string>();

            var socket = new ConnectToJWTWebSocket(server.Url + "accounts", server.Url + "connections", 0.5f).Execute();
            socket.MessageStream.Subscribe(response => answers.Add(response.Data));
            socket.Send("{\"hello\":1}");
            // Waits, with 10000 as RunFramesUntil's limit, until there is one answer, a second
            // connection, and the socket is connected again.
            RunFramesUntil(() => answers.Count == 1 && server.Connections == 2 && socket.IsConnected, 10000);
            socket.Disconnect();

            // Send ran once, so only the first connection gets a message and an answer; the second
            // connection stays quiet.
            Assert.Equal(new[] { "{\"ok\":true}" }, answers);
            Assert.Equal(new[] { "{\"hello\":1}" }, server.Heard);
            // Reconnecting does not fetch the account again.
            Assert.Equal(1, server.AccountRequests);
            Assert.Equal(2, server.ConnectionRequests.Count);
            // Every connections request carries the account's secret.
            Assert.All(server.ConnectionRequests, body => Assert.Contains("\"accesskeySecret\":\"secret-1\"", body));
            // A token signed with another key is refused under SigningKey, so the decoder checks
            // the signature the server relies on.
            Assert.Throws<SignatureVerificationException>(() => Decoder.DecodeIntoString(Encoder.Encode("{}", "other-key"), SigningKey));
        }

        /// <summary>
        /// The accounts and connections services and the socket server, on this machine: the socket answers
        /// each signed message with a signed {"ok":true} and then closes the first connection.
        /// </summary>
        private class Server
        {
            private readonly HttpListener listener = new HttpListener();

            public Server()
            {
                // HttpListener prefixes must end with "/", which Url does.
                Url = "http://127.0.0.1:" + FreePort() + "/";
                listener.Prefixes.Add(Url);
                listener.Start();
                // A background thread, so the endless serve loop doesn't keep the process alive
                // after the test.
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public string Url { get; }
            public int AccountRequests { get; private set; }
            public List<string> ConnectionRequests { get; } = new List<string>();
            public List<string> Heard { get; } = new List<string>();
            public int Connections { get; private set; }

            private void Serve()
            {
                // GetContext blocks until the next request, so this loop handles one request at a
                // time for the life of the process.
                while (true)
                {
                    var context = listener.GetContext();
                    // Socket upgrades get their own thread, so the loop can keep answering HTTP
                    // while a socket is open.
                    if (context.Request.IsWebSocketRequest)
                    {
                        Connections++;
                        // Captured before the thread starts, because Connections changes when the
                        // next upgrade arrives.
                        var first = Connections == 1;
                        new Thread(() => Talk(context, first)) { IsBackground = true }.Start();
                        continue;
                    }
                    string answer;
                    // Any path other than /accounts is answered as the connections service.
                    if (context.Request.Url.AbsolutePath == "/accounts")
                    {
                        AccountRequests++;
                        answer = "{\"accountId\":\"acc-1\",\"accesskeyId\":\"key-1\",\"accesskeySecret\":\"secret-1\"}";
                    }
                    else
                    {
                        ConnectionRequests.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                        answer = "{\"url\":\"" + Url.Replace("http", "ws") + "socket/\",\"signingKey\":\"" + SigningKey + "\"}";
                    }
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response sends it to the client.
                    context.Response.Close();
                }
            }

            private void Talk(HttpListenerContext context, bool closeAfterAnswer)
            {
                // Blocking on the async calls is acceptable here because each socket has its own
                // thread.
                var socket = context.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket;
                var buffer = new byte[4096];
                while (true)
                {
                    var result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                    // A close from the client is answered with a close of our own, and the
                    // conversation ends.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None).GetAwaiter().GetResult();
                        return;
                    }
                    // Each message is verified and decoded with SigningKey before being recorded.
                    Heard.Add(Decoder.DecodeIntoString(Encoding.UTF8.GetString(buffer, 0, result.Count), SigningKey));
                    var answer = Encoding.UTF8.GetBytes(Encoder.Encode("{\"ok\":true}", SigningKey));
                    socket.SendAsync(new ArraySegment<byte>(answer), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                    // The first connection closes after its first answer, forcing the client to
                    // reconnect.
                    if (closeAfterAnswer)
                    {
                        socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "moved", CancellationToken.None).GetAwaiter().GetResult();
                        return;
                    }
                }
            }
        }
    }
}
