/*
 * Builds a set IQ that changes a group's name, its photo URL or both. It is sent from the logged
 * user's full JID to the conversation's JID on the configured endpoint. Create returns a plain Iq
 * from the registry, not an UpdateGroupIQ.
 */
using Quadevel.Core.Configurations;
using Ubiety.Common;
using Ubiety.Core;
using Ubiety.Core.Iq;
using Ubiety.Registries;

namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public class UpdateGroupIQ : Iq
    {
        public UpdateGroupIQ()
        {
        }

        public static Iq Create(string conversationId, string groupName, string photoUrl)
        {
            var updateGroupIq = TagRegistry.GetIq<Iq>("iq", "jabber:client");
            updateGroupIq.To = (JID)string.Format("{0}@{1}", conversationId, XmppConfiguration.Endpoint);
            // The sender is built as user@endpoint/resource from configuration values.
            updateGroupIq.From = new JID(Core.Configurations.Configuration.GetLoggedUser(), XmppConfiguration.Endpoint, XmppConfiguration.ResourceId);
            updateGroupIq.IqType = IqType.Set;

            var updateGroupTag = TagRegistry.GetTag<GenericTag>("updateGroup", "com:garvotor:group");
            // A null or empty field is left out, so passing only a name gives no url tag; passing
            // neither gives an updateGroup tag with no children.
            if (!string.IsNullOrEmpty(groupName))
            {
                var nameTag = TagRegistry.GetTag<GenericTag>("name", "com:garvotor:group");
                nameTag.InnerText = groupName;
                updateGroupTag.AddChildTag(nameTag);
            }
            if (!string.IsNullOrEmpty(photoUrl))
            {
                var urlTag = TagRegistry.GetTag<GenericTag>("url", "com:garvotor:group");
                urlTag.InnerText = photoUrl;
                updateGroupTag.AddChildTag(urlTag);
            }
            updateGroupIq.AddChildTag(updateGroupTag);

            return updateGroupIq;
        }
    }
}
