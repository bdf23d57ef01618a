using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Garvotor.I18n;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Factories;
using SocialModule.Core;
using SocialModule.Core.Domain.Chat;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.Chat;
using SocialModule.Core.Infraestructure.Connection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Helpers;

namespace Tests.SocialModule
{
    /// <summary>
    /// The social module's chat service against the chat server stand-in: Init points the chat at
    /// the module's chat server under its app code and starts it; Connect opens the player's
    /// session there as the app's user; the clan's conversation opens in the chat room, where a
    /// message sent is shown under the server's id with its delivery time.
    /// </summary>
    public class SocialChatTests
    {
        [Fact]
        public void TheChatServiceLogsThePlayerInAsTheAppsUserOnTheModulesChatServer()
        {
            Factory.Flush();
            using (var server = new ChatServer.XmppServer(0))
            {
                server.Start();
                Configurations.AppCode = "app";
                Configurations.ChatServer = "127.0.0.1";
                Provider.Set<InternetNotifier>(new Online());
                var chat = QuadeVelFactory.CreateQuadeVelService();

                chat.Init();
                Assert.Equal("app-bob", XmppConfiguration.BuildUser("bob"));
                // The stand-in listens on a free port rather than the chat's own.
                XmppConfiguration.Init(XmppConfiguration.Endpoint, XmppConfiguration.ApplicationId, XmppConfiguration.ResourceId, server.Port);
                var connected = new ManualResetEvent(false);
                Factory.GetXmpp().OnConnected += (_, e) => connected.Set();
                chat.Connect("bob", "secret");

                // The connect is deferred 2 s (simulated) while the protocol is disconnected.
                RunFramesUntil(() => connected.WaitOne(0));
                Assert.Equal("app-bob", Factory.GetXmpp().Settings.Id.User);
                Assert.Equal("127.0.0.1", Factory.GetXmpp().Settings.Id.Server);
                LogOut(chat);
            }
        }

        [Fact]
        public void AMessageSentFromTheClanChatRoomShowsUnderTheServersIdWithItsDeliveryTime()
        {
            using (var server = new ChatServer.XmppServer(0))
            {
                server.Start();
                var chat = OpenClanRoomAsBob(server, out Transform room);

                room.Find("input").GetComponent<InputField>().text = "hola";
                room.Find("sendButton").GetComponent<Button>().onClick.Invoke();
                RunFramesUntil(() => room.Find("messages/content/msg1/ack") != null
                    && room.Find("messages/content/msg1/ack").GetComponent<Text>().text != string.Empty, pauseMilliseconds: 10);

                Assert.Equal("hola", room.Find("messages/content/msg1/body").GetComponent<Text>().text);
                Assert.Equal("", room.Find("input").GetComponent<InputField>().text);
                LogOut(chat);
            }
        }

        [Fact]
        public void AClanMatesMessageShowsInTheRoomBeforeThePlayerWritesThere()
        {
            using (var server = new ChatServer.XmppServer(0))
            {
                server.Start();
                // Two clan mates wrote before: with the player, a clan of three, whose conversation comes as a group.
                SendAs("ann", server.Port, "clan-1-chat", "hola");
                SendAs("cid", server.Port, "clan-1-chat", "hola ann");
                var chat = OpenClanRoomAsBob(server, out Transform room);

                SendAs("ann", server.Port, "clan-1-chat", "hola bob");
                RunFramesUntil(() => room.Find("messages/content/msg3/body") != null, pauseMilliseconds: 10);

                Assert.Equal("hola bob", room.Find("messages/content/msg3/body").GetComponent<Text>().text);
                LogOut(chat);
            }
        }

        /// <summary>
        /// The player (bob) logged in on the chat server and the clan's room open in the chat content, as the
        /// social module opens it.
        /// </summary>
        private static ChatService OpenClanRoomAsBob(ChatServer.XmppServer server, out Transform room)
        {
            Factory.Flush();
            FrameLoop.Reset();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            Configurations.AppCode = "app";
            Configurations.ChatServer = "127.0.0.1";
            Provider.Set<InternetNotifier>(new Online());
            var chat = QuadeVelFactory.CreateQuadeVelService();
            chat.Init();
            XmppConfiguration.Init(XmppConfiguration.Endpoint, XmppConfiguration.ApplicationId, XmppConfiguration.ResourceId, server.Port);
            var connected = new ManualResetEvent(false);
            Factory.GetXmpp().OnConnected += (_, e) => connected.Set();
            chat.Connect("bob", "secret");
            RunFramesUntil(() => connected.WaitOne(0));
            var chatContent = new GameObject("chatContent", typeof(RectTransform));
            chat.AddClanConversationToParent(chatContent.transform, "clan-1-chat");
            var shown = chatContent.transform.Find("QuadeVel Root/ChatRoomScreen(Clone)");
            // The room shows once the chat server gave the conversation: its loading hides.
            RunFramesUntil(() => !shown.Find("loading").gameObject.activeSelf, pauseMilliseconds: 10);
            room = shown;
            return chat;
        }

        /// <summary>Logs out as the game does, and waits until the log-out, which runs in the background, has cleared the
        /// chat's credentials: the session and its reconnection timers end with the test, before its chat server.</summary>
        private static void LogOut(ChatService chat)
        {
            chat.Disconnect();
            chat.Stop();
            RunFramesUntil(() => !Quadevel.Core.Configurations.Configuration.HasCredentials());
        }

        /// <summary>Another member's own client: it logs in (PLAIN, bind) and sends one message to the conversation.</summary>
        private static void SendAs(string user, int port, string conversationId, string text)
        {
            const string Header = "<stream:stream to='127.0.0.1' xmlns='jabber:client' xmlns:stream='http://etherx.jabber.org/streams' version='1.0'>";
            using (var client = new TcpClient("127.0.0.1", port))
            {
                var stream = client.GetStream();
                var read = new StringBuilder();
                Action<string> write = xml => stream.Write(Encoding.UTF8.GetBytes(xml), 0, Encoding.UTF8.GetByteCount(xml));
                Action<string> readUntil = end =>
                {
                    var buffer = new byte[4096];
                    while (read.ToString().IndexOf(end, StringComparison.Ordinal) < 0)
                    {
                        read.Append(Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length)));
                    }
                    read.Clear();
                };
                write(Header);
                readUntil("</stream:features>");
                write("<auth xmlns='urn:ietf:params:xml:ns:xmpp-sasl' mechanism='PLAIN'>"
                    + Convert.ToBase64String(Encoding.UTF8.GetBytes("\0app-" + user + "\0secret")) + "</auth>");
                readUntil("<success");
                write(Header);
                readUntil("</stream:features>");
                write("<iq type='set' id='bind1'><bind xmlns='urn:ietf:params:xml:ns:xmpp-bind'><resource>r</resource></bind></iq>");
                readUntil("</iq>");
                write("<message to='" + conversationId + "@127.0.0.1' id='t1'><body>" + text + "</body></message>");
                readUntil("<ack");
            }
        }

        [Fact]
        public void TheChatConnectsOnceThoughTheInternetNotifierReplaysThatItIsOnline()
        {
            Factory.Flush();
            FrameLoop.Reset();
            // A chat server that takes the connection and never answers: the connect stays unfinished.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            var accepted = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        silent.AcceptTcpClient();
                        Interlocked.Increment(ref accepted);
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            Configurations.AppCode = "app";
            Configurations.ChatServer = "127.0.0.1";
            Provider.Set<InternetNotifier>(new Online());
            var chat = QuadeVelFactory.CreateQuadeVelService();
            chat.Init();
            XmppConfiguration.Init(XmppConfiguration.Endpoint, XmppConfiguration.ApplicationId, XmppConfiguration.ResourceId,
                ((IPEndPoint)silent.LocalEndpoint).Port);
            var waitLimit = FrameLoop.OperationWaitLimit;
            FrameLoop.OperationWaitLimit = TimeSpan.Zero;
            try
            {
                chat.Connect("bob", "secret");
                // Past the attempt's 5 s connecting window (real time), then past the first simulated second
                // and the connect's 2 s deferral.
                Thread.Sleep(5500);
                FrameLoop.RunFrames(210);
                Thread.Sleep(500);

                Assert.Equal(1, accepted);
            }
            finally
            {
                FrameLoop.OperationWaitLimit = waitLimit;
                LogOut(chat);
                silent.Stop();
            }
        }
    }
}
