/*
 * Outside code cannot change a member, because every property is set once in a constructor.
 * Equality compares all five fields. The hash uses only the Id, which still agrees with equality
 * because equal members share an Id.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    /// <summary>
    /// A player in a clan, with the role held there and the scores brought to it. Two members are
    /// equal when all their fields are.
    /// </summary>
    public class Member : IEquatable<Member>
    {
        /// <summary>
        /// The four-argument form sets the secondary score to 0.
        /// </summary>
        public Member(string id, string name, Role role, long score) : this(id, name, role, score, 0)
        {
        }

        public Member(string id, string name, Role role, long score, long secondaryScore)
        {
            Id = id;
            Name = name;
            Role = role;
            Score = score;
            SecondaryScore = secondaryScore;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        public Role Role { get; private set; }
        public long Score { get; private set; }
        public long SecondaryScore { get; private set; }

        public bool Equals(Member other)
        {
            // A null other gives false, and the static string.Equals treats two null ids or two
            // null names as equal.
            return other != null && string.Equals(Id, other.Id) && string.Equals(Name, other.Name)
                   && Role == other.Role && Score == other.Score && SecondaryScore == other.SecondaryScore;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Member);
        }

        public override int GetHashCode()
        {
            // A null Id hashes to 0, and members that differ only in name, role or scores share a
            // hash.
            return Id != null ? Id.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, Name: {1}, Role: {2}, Score: {3}", Id, Name, Role, Score);
        }
    }
}
