/*
 * Holds tag rules per tagger: add a rule for a tagger, then look up that tagger's rules.
 */
using Garvotor.Analytics.Taggers.Design;

namespace Garvotor.Analytics.TagRules
{
	public interface IRuleSet
	{
		TagRules RulesFor(ITagEvent tagger);
		void AddRule(ITagRule rule, ITagEvent tagger);
	}
}
