/*
 * Tests contact lookup. An unknown user is fetched once from a ChatPeer that answers user queries,
 * then found again locally. Offline, an unknown user is named by its id. Last seen is taken from a
 * contact's activity and a stored message. The Collect helper and the others come in from
 * MessagesTests through a static using.
 */
using System.Linq;
using System.Xml.Linq;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.Factories;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Chat.MessagesTests;

namespace Tests.Chat
{
    public class ContactsTests
    {
        private static readonly XNamespace Users = "garvotor:iq:users";

        [Fact]
        public void AnUnknownUserIsAskedOfTheServerOnceAndKeptForLaterLookups()
        {
            Factory.Flush();
            FrameLoop.Reset();
            // A new id each run: the names the chat keeps outlive the run (PlayerPrefs).
            string dave = "dave-" + System.Guid.NewGuid().ToString("N");
            // Counts only stanzas carrying a users query. Every other stanza gets no reply.
            int asked = 0;
            var peer = new ChatPeer(stanza =>
            {
                XElement query = stanza.Element(Users + "query");
                if (query == null)
                {
                    return null;
                }
                asked++;
                // The answer echoes the query's iq id and the id asked for, and always names the
                // user Dave.
                return "<iq type='result' id='" + stanza.Attribute("id").Value + "'><userQuery><user><id>" + query.Element(Users + "id").Value + "</id><userName>Dave</userName></user></userQuery></iq>";
            });
            using (peer)
            {
                // Start is executed before Connect, the order every session test here follows.
                Factory.ProvideStart().Execute();
                peer.Connect();

                Contact found = WithFrames(Factory.GetContactService().FindLocalOrRemote(dave));
                // The second lookup must not reach the server, which is why the test checks below
                // that asked is still 1.
                Contact again = WithFrames(Factory.GetContactService().FindLocalOrRemote(dave));

                Assert.Equal(dave, found.ContactId);
                Assert.Equal("Dave", found.UserName);
                Assert.Equal("Dave", again.UserName);
                Assert.Equal(1, asked);
            }
        }

        [Fact]
        public void AUserAskedOfTheServerWhileTheChatIsOfflineIsNamedByItsId()
        {
            Factory.Flush();
            FrameLoop.Reset();
            string erin = "erin-" + System.Guid.NewGuid().ToString("N");

            // No ChatPeer is created and Start is not executed, so the remote lookup has no
            // session. The contact still comes back, named by its id.
            Contact found = WithFrames(Factory.GetContactService().FindRemote(erin));

            Assert.Equal(erin, found.ContactId);
            Assert.Equal(erin, found.UserName);
        }

        [Fact]
        public void AContactIsLastSeenAtTheLaterOfItsLastActivityAndItsLastMessage()
        {
            Factory.Flush();
            // The contact's last activity is 1700000000000 ms. The message in c7 is 1700000060000
            // ms, which is 60000 ms later. So c7's last seen follows the message and c8, which has
            // no message, falls back to the activity. The two expected instants below are exactly
            // one minute apart.
            var contact = new Contact("frank", "Frank", "frank", string.Empty, 1700000000000, false, false);
            Factory.ProvideMessageRepository().Put(new Message("m7", Message.Text, "bye", 1700000060000, 1700000060000, null, null, "c7", "frank", 1));

            Assert.Equal(new System.DateTime(2023, 11, 14, 22, 14, 20, System.DateTimeKind.Utc), Factory.ProvideGetAproximatedLastSeen().Execute("c7", contact));
            Assert.Equal(new System.DateTime(2023, 11, 14, 22, 13, 20, System.DateTimeKind.Utc), Factory.ProvideGetAproximatedLastSeen().Execute("c8", contact));
        }

        /// <summary>
        /// The one value an observable gives while the engine's frames run (stored names are read
        /// on the main thread).
        /// </summary>
        private static T WithFrames<T>(UniRx.IObservable<T> source)
        {
            // The subscription callback can run on another thread, so every access to the list is
            // locked.
            var values = new System.Collections.Generic.List<T>();
            source.Subscribe(value => { lock (values) { values.Add(value); } });
            // Runs one engine frame per try, up to 2000 tries 10 ms apart. Single throws if more
            // than one value has arrived by the time one is seen.
            for (int i = 0; i < 2000; i++)
            {
                FrameLoop.RunFrame();
                lock (values)
                {
                    if (values.Count > 0)
                    {
                        return values.Single();
                    }
                }
                System.Threading.Thread.Sleep(10);
            }
            throw new System.TimeoutException("nothing came");
        }
    }
}
