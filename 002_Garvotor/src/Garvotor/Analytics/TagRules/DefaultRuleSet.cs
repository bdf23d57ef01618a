/*
 * Keeps one TagRules per tagger, creating it on the first AddRule for that tagger; EventTagger
 * asks RulesFor on every event to decide which taggers receive it.
 */
using System.Collections.Generic;
using Garvotor.Analytics.Taggers.Design;

namespace Garvotor.Analytics.TagRules
{
    /// <summary>
    /// Rules kept per tagger; a tagger with none tags every event.
    /// </summary>
    public class DefaultRuleSet : IRuleSet
    {
        private readonly Dictionary<ITagEvent, TagRules> rulesByTagger = new Dictionary<ITagEvent, TagRules>();

        public TagRules RulesFor(ITagEvent tagger)
        {
            TagRules rules;
            // An unknown tagger gets a new empty TagRules that is not stored; with no rules, All
            // is true, so that tagger receives every event.
            return rulesByTagger.TryGetValue(tagger, out rules) ? rules : new TagRules();
        }

        public void AddRule(ITagRule rule, ITagEvent tagger)
        {
            TagRules rules;
            if (!rulesByTagger.TryGetValue(tagger, out rules))
            {
                rules = new TagRules();
                rulesByTagger[tagger] = rules;
            }
            rules.Add(rule);
        }
    }
}
