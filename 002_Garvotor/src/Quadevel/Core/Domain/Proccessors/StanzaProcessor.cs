/*
 * Works on XMPP stanzas given as TagDefinition: Filter returns a bool for a stanza, and
 * ProcessStanza handles it.
 */
using Quadevel.Core.Infrastructure.XMPP;

namespace Quadevel.Core.Domain.Proccessors
{
    public interface StanzaProcessor
    {
        void ProcessStanza(TagDefinition stanza);

        bool Filter(TagDefinition stanza);
    }
}
