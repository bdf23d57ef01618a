using System.Collections.Generic;

namespace Garvotor.Analytics.TagRules
{
    /// <summary>
    /// Lets through every event but those whose key is one of the tags.
    /// </summary>
    public class RejectOnly : ITagRule
    {
        public RejectOnly(params string[] tags)
        {
            Tags = new List<string>(tags);
        }

        public List<string> Tags { get; set; }

        public bool ShouldTag(string eventKey)
        {
            return !Tags.Contains(eventKey);
        }
    }
}
