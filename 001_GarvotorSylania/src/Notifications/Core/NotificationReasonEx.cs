/*
 * Turns a reason string into a NotificationReason with exact, case-sensitive matching. Any string
 * not listed maps to Other.
 */
namespace Garvotor.Sylania.Notifications.Core
{
    public static class NotificationReasonEx
    {
        public static NotificationReason ToNotificationReason(this string reason)
        {
            switch (reason)
            {
                case "NEW_GAME":
                    return NotificationReason.NewGame;
                // The string for YourTurn carries a "_02" suffix, and only this exact spelling
                // matches.
                case "USER_PLAYED_02":
                    return NotificationReason.YourTurn;
                case "YOU_WIN":
                    return NotificationReason.YouWin;
                case "YOU_LOST":
                    return NotificationReason.YouLost;
                case "USER_REJECT":
                    return NotificationReason.OpponentRejected;
                case "GAME_EXPIRED":
                    return NotificationReason.GameExpired;
                case "GAME_NEARLY_TO_EXPIRE":
                    return NotificationReason.GameNearlyExpired;
                case "USER_RESIGN":
                    return NotificationReason.OpponentResigned;
                case "FRIENDLY_TEAM_DUEL_INVITATION":
                    return NotificationReason.FriendlyTeamDuelInvitation;
                // A null string also lands here, as do other casings such as "new_game", so the
                // result is never unset.
                default:
                    return NotificationReason.Other;
            }
        }
    }
}
