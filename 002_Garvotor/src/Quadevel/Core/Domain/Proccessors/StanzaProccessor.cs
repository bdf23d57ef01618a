/*
 * Stanza handler with a Filter check and a ProccessStanza step.
 */
using Quadevel.Core.Infrastructure.XMPP;

namespace Quadevel.Core.Domain.Proccessors
{
    public interface StanzaProccessor
    {
        void ProccessStanza(TagDefinition stanza);
        bool Filter(TagDefinition stanza);
    }
}
