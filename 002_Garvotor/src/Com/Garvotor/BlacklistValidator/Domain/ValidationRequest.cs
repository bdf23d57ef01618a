/*
 * Describes a phrase to check and the matching criteria to apply to it. The constructor always
 * adds one criterion, and more can be chained with AddCriteria. The WWW client sends the phrase
 * and the lowercased criterion names in its request body.
 */
using System.Collections.Generic;

namespace Com.Garvotor.BlacklistValidator.Domain
{
    public class ValidationRequest
    {
        private readonly string phrase;
        private readonly List<CriteriaType> criteriaTypes = new List<CriteriaType>();

        public enum CriteriaType
        {
            Infix,
            Whitespace,
            Dash,
            Underscore
        }

        public ValidationRequest(string phrase, CriteriaType criteriaType)
        {
            this.phrase = phrase;
            AddCriteria(criteriaType);
        }
        
        /// <summary>
        /// Returns this so calls can be chained. Duplicates are kept, so adding Dash twice sends
        /// "dash" twice.
        /// </summary>
        public ValidationRequest AddCriteria(CriteriaType criteriaType)
        {
            criteriaTypes.Add(criteriaType);
            return this;
        }

        public string GetPhrase()
        {
            return phrase;
        }

        /// <summary>
        /// Returns the request's own list rather than a copy, so changes a caller makes to it alter
        /// the request.
        /// </summary>
        public List<CriteriaType> GetCriteriaTypes()
        {
            return criteriaTypes;
        }

        protected bool Equals(ValidationRequest other)
        {
            return string.Equals(phrase, other.phrase) && Equals(criteriaTypes, other.criteriaTypes);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ValidationRequest) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The phrase hash is multiplied by the prime 397 and XORed with the list hash.
                // Unchecked lets the product wrap on overflow instead of throwing.
                return ((phrase != null ? phrase.GetHashCode() : 0) * 397) ^ (criteriaTypes != null ? criteriaTypes.GetHashCode() : 0);
            }
        }
    }
}
