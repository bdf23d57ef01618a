/*
 * Checks that links sent to the listener object reach the handler whose prefix they start with,
 * with their query decoded, and that a link matching no prefix reaches no handler.
 */
using System;
using System.Collections.Generic;
using Garvotor.Deeplink.Domain;
using UnityEngine;
using Xunit;

namespace Tests.Platform
{
    public class DeeplinkTests
    {
        [Fact]
        public void LinkSentToTheListenerReachesTheRouteOfItsPrefixWithItsQuery()
        {
            FrameLoop.Reset();
            var screens = new List<string>();
            var invitations = new List<string>();
            DeeplinkListenerFactory.Create(Deeplink.With(new Dictionary<string, Action<DeeplinkInfo>>
            {
                { "tc2://screen/", info => screens.Add(info.GetQueryDict()["location"]) },
                { "tc2://invitation/", info => invitations.Add(info.GetQueryDict()["id"]) }
            }));
            // Found by name, so Create must have made a GameObject called ListenerName.
            var listener = GameObject.Find(DeeplinkListenerFactory.ListenerName);

            // "%20" is decoded, so the handler gets "shop vip".
            listener.SendMessage("OnDeeplinkReceived", "tc2://screen/?location=shop%20vip");
            // The extra "from" parameter is ignored; the handler reads only "id".
            listener.SendMessage("OnDeeplinkReceived", "tc2://invitation/?id=77&from=mail");
            // No registered prefix matches, so neither list grows.
            listener.SendMessage("OnDeeplinkReceived", "https://example.com/?id=1");

            Assert.Equal(new[] { "shop vip" }, screens);
            Assert.Equal(new[] { "77" }, invitations);
        }
    }
}
