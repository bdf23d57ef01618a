/*
 * Tests sending and receiving text messages against a ChatPeer. WaitForMessage and Collect are
 * shared with the contact and conversation tests. They turn observables that may run on other
 * threads into plain lists, with bounded waits.
 */
using System;
using System.Threading;
using System.Xml.Linq;
using Functional.Maybe;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.Factories;
using UniRx;
using Xunit;

namespace Tests.Chat
{
    public class MessagesTests
    {
        /// <summary>
        /// Stanzas read from the stream are in the jabber:client default namespace, so child
        /// elements such as body must be looked up with it.
        /// </summary>
        private static readonly XNamespace Client = "jabber:client";

        [Fact]
        public void ASentMessageGoesToTheServerAndItsAckGivesItTheServersIdAndDeliveryTime()
        {
            Factory.Flush();
            // Answers only a message that has a body. The ack carries srv-1 as the server's id and
            // the sent id as trackingId, which lets the client match the ack to its message.
            var peer = new ChatPeer(stanza => stanza.Name.LocalName == "message" && stanza.Element(Client + "body") != null
                ? "<message from='c1@127.0.0.1' to='bob@127.0.0.1/res'><ack xmlns='com:garvotor:ack' messageId='srv-1' trackingId='" + stanza.Attribute("id").Value + "'><delivered time='1700000000000'/></ack></message>"
                : null);
            using (peer)
            {
                Factory.ProvideStart().Execute();
                peer.Connect();
                Message message = Message.FromText("hola", "c1", "bob");

                Factory.ProvideSendMessage().Execute(message);

                XElement sent = peer.WaitFor(s => s.Element(Client + "body") != null);
                Assert.Equal("c1@127.0.0.1", sent.Attribute("to").Value);
                Assert.Equal("hola", sent.Element(Client + "body").Value);
                // After the ack, the message is stored under srv-1 with the delivery time from the
                // ack. The check below shows its local id no longer finds it.
                Message acked = WaitForMessage("srv-1");
                Assert.Equal(1700000000000L, acked.DeliveredAt);
                Assert.Equal("hola", acked.Body);
                Assert.Empty(Collect(Factory.ProvideMessageRepository().Find(message.MessageId)));
            }
        }

        [Fact]
        public void AMessageArrivingOlderThanOneTheUserAlreadySentIsStoredAsRead()
        {
            Factory.Flush();
            using (var peer = new ChatPeer(_ => null))
            {
                Factory.ProvideStart().Execute();
                peer.Connect();
                // Bob's own message m2 in c2 is stored at 1700000002000. The pushed m1 is
                // delivered at 1700000001000, which is 1000 ms earlier, so m1 must be stored as
                // read.
                Factory.ProvideMessageRepository().Put(new Message("m2", Message.Text, "later", 1700000002000, 1700000002000, null, null, "c2", "bob", 1));

                peer.Push("<message type='chat' id='m1' from='c2@127.0.0.1'><sender><id>alice</id></sender><body>earlier</body><ack xmlns='com:garvotor:ack' messageId='m1'><delivered time='1700000001000'/></ack></message>");

                Message arrived = WaitForMessage("m1");
                Assert.Equal("earlier", arrived.Body);
                Assert.True(arrived.IsRead());
            }
        }

        /// <summary>
        /// Polls the repository up to 2000 times, 10 ms apart, and returns the first stored message
        /// with that id.
        /// </summary>
        internal static Message WaitForMessage(string id)
        {
            for (int i = 0; i < 2000; i++)
            {
                var found = Collect(Factory.ProvideMessageRepository().Find(id));
                if (found.Count > 0)
                {
                    return found[0];
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("no message " + id + " was stored");
        }

        /// <summary>
        /// What an observable gives within a second.
        /// </summary>
        internal static System.Collections.Generic.List<T> Collect<T>(UniRx.IObservable<T> source)
        {
            var items = new System.Collections.Generic.List<T>();
            var done = new ManualResetEvent(false);
            // Both error and completion release the wait. An error therefore ends the wait quietly
            // instead of failing.
            source.Subscribe(item => { lock (items) { items.Add(item); } }, _ => done.Set(), () => done.Set());
            // An observable that never completes costs the full second and yields whatever it
            // emitted by then.
            done.WaitOne(1000);
            lock (items)
            {
                // A copy is returned because a late item could still be added to the list after
                // the wait ends.
                return new System.Collections.Generic.List<T>(items);
            }
        }
    }
}
