/*
 * Holds a URL, user name and password, set only by the constructor and compared by value, so equal
 * credentials match in hash-based collections.
 */
using System;

namespace SocialModule.Core.Domain.Connections {
    public class ConnectionCredentials : IEquatable<ConnectionCredentials> {
        public ConnectionCredentials(string url, string username, string password) {
            Url      = url;
            Username = username;
            Password = password;
        }

        public string Url { get; private set; }
        public string Username  { get; private set; }
        public string Password  { get; private set; }
        
        public bool Equals(ConnectionCredentials other) {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // string.Equals is ordinal and treats two nulls as equal, so two credentials with all
            // fields null are equal.
            return string.Equals(Url, other.Url) && string.Equals(Username, other.Username) && string.Equals(Password, other.Password);
        }
        
        public override bool Equals(object obj) {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            return obj.GetType() == GetType() && Equals((ConnectionCredentials) obj);
        }

        public override int GetHashCode() {
            // Null fields hash as 0, and unchecked lets the multiply by 397 wrap on overflow
            // instead of throwing.
            unchecked {
                int hashCode = Url  != null ? Url.GetHashCode() : 0;
                hashCode = (hashCode*397) ^ (Username != null ? Username.GetHashCode() : 0);
                hashCode = (hashCode*397) ^ (Password != null ? Password.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
