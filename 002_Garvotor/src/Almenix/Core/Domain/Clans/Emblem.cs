/*
 * Identifies a clan emblem by its Id and ResourceId. Two emblems are equal when both strings
 * match, and the hash combines the same two values.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    public class Emblem : IEquatable<Emblem>
    {
        /// <summary>
        /// A public static field, so any code can change the default emblem id for all callers.
        /// </summary>
        public static string DefaultId = "Emblem0";

        public Emblem()
        {
        }

        public string Id { get; set; }
        public string ResourceId { get; set; }

        public bool Equals(Emblem other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Id, other.Id) && string.Equals(ResourceId, other.ResourceId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact type check, so only Emblem instances compare equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Emblem) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The Id hash times 397, xor the ResourceId hash, with null counting as zero, so
                // equal emblems hash alike.
                return ((Id != null ? Id.GetHashCode() : 0)*397) ^ (ResourceId != null ? ResourceId.GetHashCode() : 0);
            }
        }
    }
}
