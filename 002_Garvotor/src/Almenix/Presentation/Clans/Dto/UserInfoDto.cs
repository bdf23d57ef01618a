/*
 * Immutable value object carrying a user's id and name, plus the id and name of the user's clan
 * when those are given. Equality, hashing and the == and != operators all compare the same four
 * fields, so two instances built from equal strings count as the same user, and the type can serve
 * as a dictionary key or set member.
 */
using System;

namespace Almenix.Presentation.Clans.Dto
{
    public class UserInfoDto : IEquatable<UserInfoDto>
    {
        private readonly string userId;
        private readonly string userName;
        private readonly string clanId;
        private readonly string clanName;

        public UserInfoDto(string userId, string userName, string clanId, string clanName)
        {
            this.userId = userId;
            this.userName = userName;
            this.clanId = clanId;
            this.clanName = clanName;
        }

        /// <summary>
        /// The clan id and name stay null here. Two instances built this way compare equal when
        /// their user id and name match.
        /// </summary>
        public UserInfoDto(string userId, string userName)
        {
            this.userId = userId;
            this.userName = userName;
        }

        public string getUserId()
        {
            return userId;
        }

        public string getUserName()
        {
            return userName;
        }

        public string getClanId()
        {
            return clanId;
        }

        public string getClanName()
        {
            return clanName;
        }

        public bool Equals(UserInfoDto other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // string.Equals compares ordinally, and two nulls count as equal, so clan fields left
            // unset by the short constructor still match.
            return string.Equals(userId, other.userId) && string.Equals(userName, other.userName) && string.Equals(clanId, other.clanId) && string.Equals(clanName, other.clanName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match is required, so an instance of a derived type never equals a plain
            // UserInfoDto.
            if (obj.GetType() != GetType()) return false;
            return Equals((UserInfoDto) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each null field adds 0, and the unchecked block lets the repeated multiply by
                // 397 wrap around instead of throwing on overflow.
                var hashCode = (userId != null ? userId.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (userName != null ? userName.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (clanId != null ? clanId.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (clanName != null ? clanName.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(UserInfoDto left, UserInfoDto right)
        {
            // Resolves to the static object.Equals, which handles null on either side before
            // calling the override above.
            return Equals(left, right);
        }

        public static bool operator !=(UserInfoDto left, UserInfoDto right)
        {
            return !Equals(left, right);
        }
    }
}
