/*
 * Row model for a clan member. Its context menu starts hidden, and it reports whether its Role
 * string names the leader role.
 */
using Almenix.Core.Domain.Clans;
using global::Clans.Items;

namespace Almenix.Presentation.Clans.Models
{
    public class MemberItemViewModel : IMemberViewModel
    {
        public MemberItemViewModel()
        {
            IsContextMenuVisible = false;
        }

        public string Id;
        public string Name;
        public string Role;
        public string LocalizatedRole;
        public long Score;
        public bool IsContextMenuVisible { get; set; }

        public bool IsMember()
        {
            return true;
        }

        /// <summary>
        /// Compares with the enum name Leader.ToString() using case-sensitive ordinal matching. A
        /// null or differently cased Role gives false.
        /// </summary>
        public bool IsLeader()
        {
            return Core.Domain.Clans.Role.Leader.ToString().Equals(Role);
        }
    }
}
