/*
 * Picks message stanzas that have a direct child named more, in any namespace. ProccessStanza
 * pushes the MoreDefinition that MoreExtractor builds from the whole stanza to the subject
 * supplied at construction.
 */
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.XMPP;
using UniRx;

namespace Quadevel.Core.Infrastructure.Messages
{
    public class HasMoreStanzaProcessor : StanzaProccessor
    {
        readonly Subject<MoreDefinition> moreDefinitionSubject;

        public HasMoreStanzaProcessor(Subject<MoreDefinition> moreDefinitionSubject)
        {
            this.moreDefinitionSubject = moreDefinitionSubject;
        }

        public void ProccessStanza(TagDefinition stanza)
        {
            moreDefinitionSubject.OnNext(MoreExtractor.Extract(stanza));
        }

        public bool Filter(TagDefinition stanza)
        {
            return StanzaFilter.IsHasMore(stanza);
        }
    }
}
