using System.Threading;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Factories;
using SocialModule.Core;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.Chat;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;
using Xunit;

namespace Tests.SocialModule
{
    /// <summary>
    /// The social module's chat service against the chat server stand-in: Init points the chat at
    /// the module's chat server under its app code and starts it; Connect opens the player's
    /// session there as the app's user.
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

        private class Online : InternetNotifier
        {
            public UniRx.IObservable<bool> GetConnectionObservable() { return Observable.Return(true); }
            public bool IsConnected() { return true; }
        }
    }
}
