/*
 * Holds the game id, opponent id and reason of a game notification; IsFriendlyTeamDuel just checks
 * whether the reason is a friendly team duel invitation.
 */
namespace Garvotor.Sylania.Notifications.Core
{
    public class Notification
    {
        public Notification(long gameId, long opponentId, NotificationReason reason)
        {
            Reason = reason;
            GameId = gameId;
            OpponentId = opponentId;
        }

        public NotificationReason Reason { get; private set; }
        public long GameId { get; private set; }
        long OpponentId { get; set; }

        public bool IsFriendlyTeamDuel()
        {
            return Reason == NotificationReason.FriendlyTeamDuelInvitation;
        }
    }
}
