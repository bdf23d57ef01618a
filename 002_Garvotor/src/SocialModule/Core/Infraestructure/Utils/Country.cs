/*
 * A country with an id and a name. Equality and hash use only Id, compared case-sensitively by
 * string.Equals, so two countries with the same Id and different Names are equal.
 */
using System;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class Country : IEquatable<Country>
    {
        public Country(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }


        public bool Equals(Country other)
        {
            return string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Country) obj);
        }

        public override int GetHashCode()
        {
            // The hash matches Equals, and a null Id hashes to 0. Changing Id on an instance
            // already stored in a hashed collection changes its hash.
            return Id?.GetHashCode() ?? 0;
        }
    }
}
