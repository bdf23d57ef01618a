/*
 * Notification reasons covering new games, turns, wins and losses, rejection, expiry, resignation
 * and friendly team duel invitations.
 */
namespace Garvotor.Sylania.Notifications.Core
{
    public enum NotificationReason
    {
        NewGame,
        YourTurn,
        YouWin,
        YouLost,
        OpponentRejected,
        GameExpired,
        GameNearlyExpired,
        OpponentResigned,
        Other,
        FriendlyTeamDuelInvitation
    }
}
