using System;
using System.Threading;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.Factories;
using Tests.Chat;
using Ubiety;
using Ubiety.Common;
using Xunit;

namespace Tests.Servers
{
    /// <summary>
    /// The chat module against the chat server stand-in (stubs/ChatServer) started on a free port.
    /// </summary>
    public class ChatServerTests
    {
        [Fact]
        public void AMessageSentThroughTheChatIsAcknowledgedByTheChatServer()
        {
            Factory.Flush();
            using (var server = new ChatServer.XmppServer(0))
            {
                server.Start();
                Factory.ProvideStart().Execute();
                XmppConfiguration.Init("127.0.0.1", "app", "res", server.Port);
                Configuration.SetCredentials("bob", "secret");
                Xmpp xmpp = Factory.GetXmpp();
                xmpp.Settings.Id = new JID(XmppConfiguration.BuildUser("bob"), XmppConfiguration.Endpoint, XmppConfiguration.ResourceId);
                xmpp.Settings.Password = "secret";
                var connected = new ManualResetEvent(false);
                xmpp.OnConnected += (_, e) => connected.Set();
                xmpp.Connect();
                // Waits at most 20 seconds for OnConnected; the test fails if it never fires.
                Assert.True(connected.WaitOne(20000));
                Message message = Message.FromText("hola", "c1", "bob");

                Factory.ProvideSendMessage().Execute(message);

                // The acknowledged message carries the text that was sent and a positive delivery
                // time.
                Message acked = MessagesTests.WaitForMessage("msg1");
                Assert.Equal("hola", acked.Body);
                Assert.True(acked.DeliveredAt > 0);
                // Afterwards the repository finds no entry under the sent message's id.
                Assert.Empty(MessagesTests.Collect(Factory.ProvideMessageRepository().Find(message.MessageId)));
                xmpp.Disconnect();
            }
        }
    }
}
