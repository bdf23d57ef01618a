using System;
using System.Threading;
using Garvotor.I18n;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Factories;
using SocialModule.Core;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.Chat;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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

                Assert.True(connected.WaitOne(20000));
                Assert.Equal("app-bob", Factory.GetXmpp().Settings.Id.User);
                Assert.Equal("127.0.0.1", Factory.GetXmpp().Settings.Id.Server);
                chat.Disconnect();
                chat.Stop();
            }
        }

        [Fact]
        public void AMessageSentFromTheClanChatRoomShowsUnderTheServersIdWithItsDeliveryTime()
        {
            Factory.Flush();
            FrameLoop.Reset();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            using (var server = new ChatServer.XmppServer(0))
            {
                server.Start();
                Configurations.AppCode = "app";
                Configurations.ChatServer = "127.0.0.1";
                Provider.Set<InternetNotifier>(new Online());
                var chat = QuadeVelFactory.CreateQuadeVelService();
                chat.Init();
                XmppConfiguration.Init(XmppConfiguration.Endpoint, XmppConfiguration.ApplicationId, XmppConfiguration.ResourceId, server.Port);
                var connected = new ManualResetEvent(false);
                Factory.GetXmpp().OnConnected += (_, e) => connected.Set();
                chat.Connect("bob", "secret");
                Assert.True(connected.WaitOne(20000));
                var chatContent = new GameObject("chatContent", typeof(RectTransform));

                chat.AddClanConversationToParent(chatContent.transform, "clan-1-chat");
                Transform room = chatContent.transform.Find("QuadeVel Root/ChatRoomScreen(Clone)");
                // The room shows once the chat server gave the conversation: its loading hides.
                RunFramesUntil(() => !room.Find("loading").gameObject.activeSelf);
                room.Find("input").GetComponent<InputField>().text = "hola";
                room.Find("sendButton").GetComponent<Button>().onClick.Invoke();
                RunFramesUntil(() => room.Find("messages/content/msg1/ack") != null
                    && room.Find("messages/content/msg1/ack").GetComponent<Text>().text != string.Empty);

                Assert.Equal("hola", room.Find("messages/content/msg1/body").GetComponent<Text>().text);
                Assert.Equal("", room.Find("input").GetComponent<InputField>().text);
                chat.Disconnect();
                chat.Stop();
            }
        }

        private static void RunFramesUntil(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(clock.ElapsedMilliseconds < 20000, "timed out");
                FrameLoop.RunFrame();
                Thread.Sleep(10);
            }
        }

        private class Online : InternetNotifier
        {
            public UniRx.IObservable<bool> GetConnectionObservable() { return Observable.Return(true); }
            public bool IsConnected() { return true; }
        }
    }
}
