/*
 * Rule with a settable tag list that decides whether a given event key should be tagged.
 */
using System.Collections.Generic;

namespace Garvotor.Analytics.TagRules
{
	public interface ITagRule
	{
		List<string> Tags { get; set; }
		bool ShouldTag(string eventKey);
	}
}
