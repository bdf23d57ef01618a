using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Analytics.TagRules
{
    /// <summary>
    /// The rules of one tagger: an event is tagged when every rule lets it through.
    /// </summary>
    public class TagRules
    {
        private readonly List<ITagRule> rules = new List<ITagRule>();

        public void Add(ITagRule rule)
        {
            rules.Add(rule);
        }

        public bool ShouldTag(string eventKey)
        {
            return rules.All(rule => rule.ShouldTag(eventKey));
        }
    }
}
