/*
 * Row model for a clan in a clan list. Equality and hashing depend on Id alone, so lookups treat
 * rows with the same Id as the same clan.
 */
using Almenix.Core.Domain.Clans;
using global::Clans.Items;

namespace Almenix.Presentation.Clans.Models
{
    public class ClanItemViewModel : IClanViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Emblem Emblem { get; set; }
        public int MembersCount { get; set; }
        public long Score { get; set; }
        public ClanType Clantype { get; set; }
        public string LocationId { get; set; }

        /// <summary>
        /// Always true. This marks the row as a clan rather than a header row.
        /// </summary>
        public bool IsClan()
        {
            return true;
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

            // The runtime types must match exactly, so an instance of a subclass never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ClanItemViewModel) obj);
        }

        /// <summary>
        /// Only Id is compared. Two rows with the same Id but different scores are equal, and two
        /// null Ids are equal.
        /// </summary>
        private bool Equals(ClanItemViewModel other)
        {
            return string.Equals(Id, other.Id);
        }

        public override int GetHashCode()
        {
            // A null Id hashes to 0, which keeps the hash in line with Equals.
            return (Id != null ? Id.GetHashCode() : 0);
        }
    }
}
