/*
 * Country whose equality and hash code depend on Id alone, so two instances with the same Id but
 * different Names count as equal in sets and as dictionary keys.
 */
using System;

namespace UsersRanking.Infrastructure.Countries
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
            return !ReferenceEquals(null, other) && string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a Country.
            if (obj.GetType() != GetType()) return false;
            return Equals((Country) obj);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }
    }
}
