/*
 * Attaches to Firebase's DynamicLinkReceived in the constructor and sorts each received link by
 * the start of its path into one of three events, each carrying one query value. Any failure while
 * routing is caught, so the link is dropped. The invite link is the fixed base with the player's
 * id appended.
 */
using System;
using Firebase.DynamicLinks;
using Garvotor.Deeplink.Domain;
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.AppLinks.Infrastructure
{
    /// <summary>
    /// The links Firebase hands the game (https links, read like the tc2:// ones by their path and
    /// query): a screen, a product or a friend invitation. A link that cannot be read is reported
    /// to metrics and dropped.
    /// </summary>
    public class FirebaseDynamicLinks : DynamicLinksService
    {
        private const string InviteLinkBase = "https://game.example/invitation/?id=";

        private readonly Metrics metrics;
        private readonly PlayerDetails playerDetails;

        public FirebaseDynamicLinks(Metrics metrics, PlayerDetails playerDetails)
        {
            this.metrics = metrics;
            this.playerDetails = playerDetails;
            // Each instance attaches its own handler here and raises its own events.
            DynamicLinks.DynamicLinkReceived += OnDynamicLink;
        }

        /// <summary>
        /// The empty default delegates let Route raise an event with no subscribers without a null
        /// check.
        /// </summary>
        public event Action<long> OnFriendInvitationOpened = delegate { };
        public event Action<string> OnDeeplinkToScreen = delegate { };
        public event Action<string> OnDeeplinkToProduct = delegate { };

        public IObservable<Uri> GetFriendInviteLink()
        {
            // Reads GetId().Value, so the id must have a value. For id 42 the link is the base
            // followed by "42". The link is emitted once, at subscription.
            return Observable.Return(new Uri(InviteLinkBase + playerDetails.GetId().Value));
        }

        private void OnDynamicLink(object sender, ReceivedDynamicLinkEventArgs args)
        {
            // This also catches a missing query key, an id that is not a number, and exceptions
            // thrown by event subscribers, all reported under "Dynamic Links Error".
            try
            {
                Route(args.ReceivedDynamicLink.Url);
            }
            catch (Exception exception)
            {
                metrics.GenericError("Dynamic Links Error", exception.Message);
            }
        }

        private void Route(Uri link)
        {
            var query = new DeeplinkInfo(link.ToString()).GetQueryDict();
            var path = link.AbsolutePath;
            // The checks are prefix matches in this order, so "/screens" counts as "/screen". A
            // path matching none is ignored without a metric.
            if (path.StartsWith("/screen"))
            {
                OnDeeplinkToScreen(query["location"]);
            }
            else if (path.StartsWith("/purchase"))
            {
                OnDeeplinkToProduct(query["product"]);
            }
            else if (path.StartsWith("/invitation"))
            {
                // An id such as "12a" makes long.Parse throw, and the catch in OnDynamicLink
                // reports it.
                OnFriendInvitationOpened(long.Parse(query["id"]));
            }
        }
    }
}
