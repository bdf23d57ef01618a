/*
 * Small stanza helpers: reading the id attribute, taking a conversation id from the sender
 * address, and writing an initial presence with priority 1 and a caps element straight to the
 * socket.
 */
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Registries;
using Ubiety.States;

namespace Quadevel.Core.Infrastructure.XMPP
{

    public static class StanzaUtils
    {
        public static string GetTrackingId(TagDefinition tagDefinition)
        {
            return tagDefinition.GetAttribute("id");
        }

        public static string GetConversationId(TagDefinition tagDefinition)
        {
            var fromAttribute = tagDefinition.GetAttribute("from");
            // Keeps the text before the first "@", so "room42@host/res" gives "room42", and a null
            // or empty from gives null.
            return string.IsNullOrEmpty(fromAttribute) ? null : fromAttribute.Substring(0, fromAttribute.IndexOf("@"));
        }

        public static void Presence()
        {
            var presence = TagRegistry.GetTag<GenericTag>("presence", "jabber:client");
            var priority = TagRegistry.GetTag<GenericTag>("priority", "jabber:client");
            var caps = TagRegistry.GetTag<global::Ubiety.Core.Disco.C>("c", "http://jabber.org/protocol/caps");

            caps.SetAttribute("node", ProtocolState.Settings.Id.Server);

            // Children are appended in this order, so the presence carries priority before caps.
            priority.InnerXml = "1";
            presence.AddChildTag(priority);
            presence.AddChildTag(caps);

            ProtocolState.Socket.Write(presence);
        }
    }
}
