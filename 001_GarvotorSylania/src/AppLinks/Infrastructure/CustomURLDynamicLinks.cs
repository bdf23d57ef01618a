/*
 * Turns custom-scheme deep links into events and builds friend-invite links in the same scheme.
 * The constructor maps three URL prefixes to private handlers and starts a listener through
 * DeeplinkListenerFactory, so links are routed once an instance exists. Each handler reads one
 * query parameter from the incoming link and raises the matching event. GetFriendInviteLink goes
 * the other way and builds an invitation URL from the current player's id.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.AppLinks.Domain;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Deeplink.Domain;
using UniRx;

namespace Garvotor.Sylania.AppLinks.Infrastructure
{
    public class CustomURLDynamicLinks : DynamicLinksService
    {
        private readonly PlayerDetails playerDetails;

        public CustomURLDynamicLinks(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
            // Each key is a URL prefix and its value is the handler run for links that start with
            // it.
            var dict = new Dictionary<string, Action<DeeplinkInfo>>
            {
                { "tc2://screen/", GoToScreen},
                { "tc2://purchase/", GoToProduct},
                { "tc2://invitation/", OpenInvitation}
            };
            var deeplink = Deeplink.Domain.Deeplink.With(dict);
            DeeplinkListenerFactory.Create(deeplink);
        }

        public event Action<long> OnFriendInvitationOpened;
        public event Action<string> OnDeeplinkToScreen;
        public event Action<string> OnDeeplinkToProduct;

        private void GoToScreen(DeeplinkInfo deeplinkInfo)
        {
            string location = deeplinkInfo.GetQueryDict()["location"];
            OnDeeplinkToScreen(location);
        }

        private void OpenInvitation(DeeplinkInfo deeplinkInfo)
        {
            // long.Parse throws FormatException when the id parameter is not a whole number.
            long id = long.Parse(deeplinkInfo.GetQueryDict()["id"]);
            OnFriendInvitationOpened(id);
        }

        private void GoToProduct(DeeplinkInfo deeplinkInfo)
        {
            string product = deeplinkInfo.GetQueryDict()["product"];
            OnDeeplinkToProduct(product);
        }

        /// <summary>
        /// The link carries the player id as its id parameter, which OpenInvitation reads back as a
        /// long.
        /// </summary>
        public IObservable<Uri> GetFriendInviteLink()
        {
            var playerId = playerDetails.GetId().Value.ToString();
            return Observable.Return(new Uri("tc2://invitation?id=" + playerId));
        }
    }
}
