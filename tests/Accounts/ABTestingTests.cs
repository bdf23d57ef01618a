/*
 * Checks that PostulateUser.Execute turns the gateway's reply into an ABTestingUser. A reply
 * naming a campaign and a segment should give a successful user tagged with both, and a reply with
 * success false should give an unsuccessful user with no tag. The gateway double returns a fixed
 * JSON reply through the real PostulatedUserResponse.Deserialize, so the parsing is exercised too.
 */
using System;
using Garvotor.Sylania.ABTesting.Core.Actions;
using Garvotor.Sylania.ABTesting.Core.Actions.Messages;
using Garvotor.Sylania.ABTesting.Core.Domain;
using Garvotor.Sylania.ABTesting.Core.Infrastructure.Response;
using UniRx;
using Xunit;

namespace Tests.Accounts
{
    public class ABTestingTests
    {
        [Fact]
        public void APostulatedPlayerGetsTheCampaignAndSegmentTheServerAssigned()
        {
            var postulateUser = new PostulateUser(new ReplyingGateway("{\"campaign\":\"c1\",\"segment\":\"b\"}"),
                new Subject<Exception>());

            ABTestingUser user = null;
            // The assertions follow at once with no frames run, so the test relies on Execute
            // delivering synchronously when the gateway's observable does, as Observable.Return
            // does.
            postulateUser.Execute(true).Subscribe(result => user = result);

            // The reply carries no success field, yet the user is expected to count as successful.
            Assert.True(user.Success);
            Assert.Equal("c1", user.Tag.Value.Campaign);
            Assert.Equal("b", user.Tag.Value.Segment);
        }

        [Fact]
        public void AnUnsuccessfulPostulationLeavesThePlayerWithoutTag()
        {
            var postulateUser = new PostulateUser(new ReplyingGateway("{\"success\":false}"), new Subject<Exception>());

            ABTestingUser user = null;
            postulateUser.Execute(false).Subscribe(result => user = result);

            Assert.False(user.Success);
            Assert.False(user.Tag.HasValue);
        }

        private class ReplyingGateway : ABTestingGateway
        {
            private readonly string reply;

            public ReplyingGateway(string reply)
            {
                this.reply = reply;
            }

            public global::UniRx.IObservable<ABTestingUser> PostulateUser(bool isNewUser)
            {
                // Every call parses the same reply, whatever isNewUser is.
                return Observable.Return(PostulatedUserResponse.Deserialize(reply));
            }

            public global::UniRx.IObservable<ABTestingUser> PostulateExistingUser()
            {
                // Forwards to PostulateUser(false), so both gateway calls answer with the one
                // fixed reply.
                return PostulateUser(false);
            }
        }
    }
}
