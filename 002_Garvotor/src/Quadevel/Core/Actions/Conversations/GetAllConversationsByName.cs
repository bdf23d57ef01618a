/*
 * Finds the remote ids of conversations whose names contain any of the comma-separated terms in a
 * condition. Names are matched without case or diacritics, conversations without a name are
 * skipped, and the set keeps each id once.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Utils.Extensions;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    public class GetAllConversationsByName
    {
        readonly IConversationRepository conversationRepository;

        public GetAllConversationsByName(IConversationRepository conversationRepository)
        {
            this.conversationRepository = conversationRepository;
        }

        public HashSet<string> Execute(string condition)
        {
            // The condition and the names are both lowercased and stripped of diacritics before
            // being compared with IndexOf.
            condition = condition.ToLower().RemoveDiacritics();
            List<Tuple<string, string>> result = conversationRepository.FindAll().Select(c => Tuple.Create(c.Name, c.RemoteId)).ToList();
            var ret = new HashSet<string>();
            // Terms are not trimmed, so "ann, bob" searches for " bob" with its leading space; an
            // empty term, as from "ann,", matches every named conversation.
            var words = condition.Split(',');
            foreach (var word in words)
            {
                var s = result.Where(n => !string.IsNullOrEmpty(n.Item1) && n.Item1.ToLower().RemoveDiacritics().IndexOf(word) >= 0).Select(t => t.Item2);
                ret.UnionWith(s);
            }
            return ret;
        }
    }
}
