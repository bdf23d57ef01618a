/*
 * Describes a deleted item request by id and deletion reason. Two instances are equal when their
 * ids match, regardless of reason, and the hash code follows the same rule, so both work together
 * in hashed collections.
 */
using System;

namespace ItemRequests.Core.Domain
{
    public class ItemRequestDeleted : IEquatable<ItemRequestDeleted>
    {
        public ItemRequestDeleted(string id, DeleteReason deleteReason)
        {
            DeleteReason = deleteReason;
            Id = id;
        }

        public string Id { get; private set; }

        public DeleteReason DeleteReason { get; private set; }

        public bool IsConnectionBackReason()
        {
            return DeleteReason.ConnectionBack.Equals(DeleteReason);
        }

        public bool Equals(ItemRequestDeleted other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Example: ('a', ConnectionBack) equals ('a', any other reason); a null Id equals only
            // another null Id.
            return string.Equals(Id, other.Id);
        }

        public override string ToString()
        {
            return string.Format("Id: {0}", Id);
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
            // The exact runtime type check keeps equality symmetric when derived types are
            // involved.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ItemRequestDeleted) obj);
        }

        public override int GetHashCode()
        {
            return Id != null ? Id.GetHashCode() : 0;
        }
    }
}
