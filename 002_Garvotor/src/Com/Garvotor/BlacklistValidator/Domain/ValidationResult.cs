/*
 * Outcome of a blacklist check: whether the phrase passed, and which words were flagged.
 */
using System.Collections.Generic;

namespace Com.Garvotor.BlacklistValidator.Domain
{
    public class ValidationResult
    {
        private readonly bool isValid;
        private readonly List<string> blacklistedWords;

        public ValidationResult(bool isValid, List<string> blacklistedWords)
        {
            this.isValid = isValid;
            this.blacklistedWords = blacklistedWords;
        }

        public bool IsValid()
        {
            return isValid;
        }

        public List<string> GetBlacklistedWords()
        {
            return blacklistedWords;
        }

        public override string ToString()
        {
            // The platform validator logs results through this method. For example, it prints
            // [ValidationResult isValid='False' blacklistedWords='a, b'].
            return $"[ValidationResult isValid='{isValid}' blacklistedWords='{string.Join(", ", blacklistedWords.ToArray())}']";
        }
    }
}
