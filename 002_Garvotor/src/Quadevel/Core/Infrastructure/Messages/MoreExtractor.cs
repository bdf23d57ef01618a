/*
 * Parses the "more" child of a stanza into a MoreDefinition. The total attribute is required, and
 * int.Parse throws if it is missing or non-numeric. The head and tail times are optional.
 */
using System;
using Quadevel.Core.Infrastructure.Messages;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.XMPP;

namespace Quadevel.Core.Infrastructure.Messages
{
    public static class MoreExtractor
    {
        public static MoreDefinition Extract(TagDefinition tag)
        {
            var moreTag = tag.GetChild("more");

            var conversationId = StanzaUtils.GetConversationId(tag);
            var total = int.Parse(moreTag.GetAttribute("total"));

            var headTag = moreTag.GetChild("head");
            // A missing head tag or empty head text gives 0, and so does the tail below. Text that
            // is present but not numeric throws from long.Parse.
            var head = headTag != null && !String.IsNullOrEmpty(headTag.Text) ? long.Parse(headTag.Text) : 0;

            var tailTag = moreTag.GetChild("tail");
            var tail = tailTag != null && !String.IsNullOrEmpty(tailTag.Text) ? long.Parse(tailTag.Text) : 0;

            return new MoreDefinition(conversationId, total, head, tail);
        }
    }
}
