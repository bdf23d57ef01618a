/*
 * Holds the FullRefill notification type as a string constant.
 */
namespace Garvotor.Sylania.Notifications.Core.Domain
{
    public static class NotificationType
    {
        public const string FullRefill = "FullRefill";
    }
}
