using System;

namespace Almenix.Core.Domain.Countries
{
    /// <summary>
    /// A country a clan or a player is from: Id is its code, Name its localization key or its
    /// translated name. Two countries with the same Id are equal.
    /// </summary>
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
            return other != null && string.Equals(Id, other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Country);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }
    }
}
