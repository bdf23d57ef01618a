using Functional.Maybe;

namespace Garvotor.Sylania.ABTesting.Core.Actions.Messages
{
    /// <summary>
    /// The outcome of postulating a player to the A/B tests: the tag when one was assigned.
    /// </summary>
    public class ABTestingUser
    {
        public readonly Maybe<ExperimentTag> Tag;
        public readonly bool Success;

        public ABTestingUser(Maybe<ExperimentTag> tag, bool success)
        {
            Tag = tag;
            Success = success;
        }
    }
}
