/*
 * Describes one entry of a per-member context menu and decides whether it is enabled for a given
 * member. The factory methods preset three flag masks. IsUnlockedFor turns a member's role plus
 * two logged-user facts into a ClanFlags set and tests it against all three masks, each of which
 * must pass. OnClickAction is only stored here, for the caller to invoke with the chosen Member.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    /// <summary>
    /// TargetGrups specify if the menu item will be active or not based on comparisson
    /// between the LoggedUser and the member selected.
    /// </summary>
    public class MemberContextMenuItem
    {

        public static MemberContextMenuItem ForAll(string id, string labelKey, Action<Member> onClickAction)
        {
            return new MemberContextMenuItem(id, labelKey, ClanFlags.Leader | ClanFlags.Member, ClanFlags.None,
                ClanFlags.None, onClickAction);
        }

        /// <summary>
        /// A plain member row viewed by a leader yields Member|LoggedUserIsTheLeader and passes all
        /// three masks. The same row viewed by a non-leader lacks LoggedUserIsTheLeader and fails
        /// the and-mask. The logged user's own row carries LoggedUser and fails the exclusion.
        /// </summary>
        public static MemberContextMenuItem ForOtherMembersWhenUserIsTheLeader(string id,
            string labelKey,
            Action<Member> onClickAction)
        {
            return new MemberContextMenuItem(id, labelKey,
                ClanFlags.Member,
                ClanFlags.LoggedUserIsTheLeader,
                ClanFlags.LoggedUser,
                onClickAction);
        }

        public static MemberContextMenuItem ForAllMembersExceptLoggedUser(string id,
            string labelKey,
            Action<Member> onClickAction)
        {
            return new MemberContextMenuItem(id,
                labelKey,
                ClanFlags.Leader | ClanFlags.Member,
                ClanFlags.None,
                ClanFlags.LoggedUser,
                onClickAction);
        }

        public static MemberContextMenuItem ForLoggedUser(string id, string labelKey, Action<Member> onClickAction)
        {
            return new MemberContextMenuItem(id, labelKey, ClanFlags.LoggedUser, ClanFlags.None, ClanFlags.None,
                onClickAction);
        }

        public static MemberContextMenuItem ForLeader(string id, string labelKey, Action<Member> onClickAction)
        {
            return new MemberContextMenuItem(id, labelKey, ClanFlags.Leader, ClanFlags.None, ClanFlags.None,
                onClickAction);
        }

        /// <summary>
        /// orFlags needs at least one shared flag, and andFlags needs every one of its flags
        /// present. notFlags is tested by EvaluateNot. A mask of zero or below skips its check
        /// entirely.
        /// </summary>
        private readonly ClanFlags orFlags;
        private readonly ClanFlags andFlags;
        private readonly ClanFlags notFlags;

        public MemberContextMenuItem(string id, string labelKey, ClanFlags orFlags, ClanFlags andFlags,
            ClanFlags notFlags, Action<Member> onClickAction)
        {
            Id = id;
            LabelKey = labelKey;
            OnClickAction = onClickAction;
            this.orFlags = orFlags;
            this.andFlags = andFlags;
            this.notFlags = notFlags;
        }

        public string Id { get; private set; }

        public string LabelKey { get; private set; }

        public Action<Member> OnClickAction { get; private set; }

        public bool IsUnlockedFor(Role role, bool isLoggedUser, bool isLoggedUserTheLeader)
        {
            // Role.Member and Role.Leader map to their own flags, and any other role maps to
            // ClanFlags.None before the logged-user flags are added.
            ClanFlags flags = role.ToTargetGroup();
            flags |= (isLoggedUser ? ClanFlags.LoggedUser : ClanFlags.None);
            flags |= isLoggedUserTheLeader ? ClanFlags.LoggedUserIsTheLeader : ClanFlags.None;
            return IsUnlockedFor(flags);
        }

        public bool IsUnlockedFor(ClanFlags clanFlags)
        {
            return EvaluateOr(clanFlags) && EvaluateAnd(clanFlags) && EvaluateNot(clanFlags);
        }

        private bool EvaluateOr(ClanFlags clanFlags)
        {
            if (orFlags <= 0) return true;
            return (orFlags & clanFlags) != 0;
        }

        private bool EvaluateAnd(ClanFlags clanFlags)
        {
            if (andFlags <= 0) return true;
            // ~clanFlags keeps only the bits the member lacks, so the result is zero exactly when
            // every and-flag is present.
            return (andFlags & ~clanFlags) == 0;
        }

        private bool EvaluateNot(ClanFlags clanFlags)
        {
            if (notFlags <= 0) return true;
            // The inner term keeps the not-flags the member lacks, and the outer AND leaves that
            // unchanged. The check therefore passes when at least one not-flag is absent. With a
            // single not-flag such as LoggedUser, the member must not have it.
            return (notFlags & ((notFlags & ~clanFlags))) != 0;
        }
    }
}
