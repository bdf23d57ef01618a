/*
 * Listens for Firebase dynamic links and raises OnInvitationConfirm with the numeric invitationId
 * taken from the link's query string. Start subscribes to the link event and marks the receiver
 * initialized; if subscribing throws, incoming links are ignored. Setup supplies the Metrics used
 * to report failures, both in subscribing and in handling a link. OnDestroy unsubscribes.
 */
using Garvotor.Collections;
using Firebase.DynamicLinks;
using Functional.Maybe;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Friends.UnityDelivery
{
    public class UnityFriendInvitationReceiver : MonoBehaviour, FriendInvitationReceiver
    {
        public event Action<long> OnInvitationConfirm;
        private Metrics metrics;
        private bool initialized = false;
        /// <summary>
        /// Captures one name=value pair that follows a ? or &amp;; the value runs up to the next ?
        /// or &amp;. Example: "/i?invitationId=42&amp;src=x" yields invitationId→42 and src→x.
        /// </summary>
        private static readonly Regex regex = new Regex(@"[?&](\w[\w.]*)=([^?&]+)");

        private void Start()
        {
            try
            {
                DynamicLinks.DynamicLinkReceived += OnDynamicLink;
                initialized = true;
            }
            catch (Exception ex)
            {
                metrics.GenericError("Dynamic Links Error", "Could not prepare dynamicLinkReceived: " + ex.Message);
                initialized = false;
            }
        }

        public void Setup(Metrics metrics)
        {
            this.metrics = metrics;
        }

        private void OnDynamicLink(object sender, EventArgs args)
        {
            if (!initialized)
            {
                return;
            }
            try
            {
                // Any exception while parsing, such as a non-numeric invitationId or a repeated
                // parameter name, is reported to metrics and not propagated.
                ConfirmDynamicLink(args);
            }
            catch (Exception ex)
            {
                metrics.GenericError("Dynamic Links Error", ex.Message);
            }
        }

        private void ConfirmDynamicLink(EventArgs args)
        {
            (args as ReceivedDynamicLinkEventArgs).ToMaybe().Do(canceled =>
            {
                var confirmationData = ParseQueryString(canceled.ReceivedDynamicLink.Url);

                confirmationData.Get("invitationId")
                      .Select(long.Parse)
                      .Do(friendId => OnInvitationConfirm(friendId));
            });

        }

        private Map<String, String> ParseQueryString(Uri uri)
        {
            // PathAndQuery leaves out the scheme, host and any fragment.
            var m = regex.Match(uri.PathAndQuery);
            var paramsDictionary = new System.Collections.Generic.Dictionary<String, String>();
            while (m.Success)
            {
                // Add throws on a repeated name, which OnDynamicLink catches and reports.
                paramsDictionary.Add(m.Groups[1].Value, m.Groups[2].Value);
                m = m.NextMatch();
            }
            return paramsDictionary.ToMap();
        }

        private void OnDestroy()
        {
            DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
        }
    }

}
