/*
 * Localization key strings for clan and match-request texts; as consts they are inlined into
 * callers at compile time, so other assemblies must rebuild to see a changed key.
 */
namespace Almenix.Presentation.Configurations
{
    public static class LocalizationKeys
    {
        public const string ClanPlural = "TID_clan_plural";
        public const string PlayerPlural = "TID_player_plural";
        public const string Cancelling = "TID_clan_cancelling";
        public const string Cancel = "TID_cancel";
        public const string ClanJoinOther = "TID_clan_join_other";
        /// <summary>
        /// Several constant names differ from their key text, as here and for UpdateClanTitle,
        /// UpdateClan and MatchRequestFail, so search by the key value when tracing a displayed
        /// string.
        /// </summary>
        public const string NoConnectionMessage = "TID_inbox_error";
        public const string ClanCode = "TID_clan_code";
        public const string ClanLocation = "TID_clan_location";
        public const string ClanType = "TID_clan_type";
        public const string ClanNotAbleToCreate = "TID_clan_not_able_to_create";
        public const string ClanMembersLimit = "TID_clan_members_limit";
        /// <summary>
        /// Only the open clan type has a key here; no key for a private type is defined.
        /// </summary>
        public const string ClanTypeOpen = "TID_clan_open";
        public const string Copy = "TID_copy";
        public const string ClanCodeCopied = "TID_clan_code_copied";
        public const string ClanUnableToSearch = "TID_clan_unable_to_search";
        public const string ClanForgotName = "TID_clan_forgot_name";
        public const string ClanLeave = "TID_clan_leave";
        public const string ClanLeaveQuestion = "TID_clan_leave_question";
        public const string ClanLeft = "TID_clan_left";
        public const string ClanExpel = "TID_clan_expel";
        public const string ClanExpelled = "TID_clan_expelled";
        public const string ClanExpelQuestion = "TID_clan_expel_question";
        public const string ClanUnableToComplete = "TID_clan_unable_to_complete";
        public const string ClanUserExpelled = "TID_clan_user_expelled";
        public const string Member = "TID_clan_member";
        public const string Leader = "TID_clan_leader";
        public const string ClanInfo = "TID_clan_info";
        public const string ClanJoinList = "TID_clan_join_list";
        /// <summary>
        /// This key ends in _txt, unlike its neighbours, so it cannot be derived from the constant
        /// name.
        /// </summary>
        public const string ClanJoined = "TID_clan_joined_txt";
        public const string ClanRanking = "TID_clan_ranking";
        public const string UpdateClanTitle = "TID_clan_edit";
        public const string UpdateClan = "TID_save";
        public const string CreateClan = "TID_clan_create";
        public const string Connecting = "TID_connecting";
        public const string MatchRequestFail = "TID_clan_connection_opponent";
    }
}
