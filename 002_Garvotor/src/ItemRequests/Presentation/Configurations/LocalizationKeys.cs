/*
 * Localization keys for the item request feature. They cover the error text, contribute and
 * request labels, and the "you" label. The toast keys cover contributing to your own request,
 * contributing again, reaching the daily limit, and waiting before a new request.
 */
namespace ItemRequests.Presentation.Configurations
{
    public static class LocalizationKeys
    {
        public const string Error = "TID_inbox_error";
        public const string Contribute = "TID_clan_assist";
        public const string ToastContributeYourself = "TID_clan_assist_yourself";
        public const string ToastAlreadyContribute = "TID_clan_already_assisted";
        public const string ToastContributionDailyLimit = "TID_clan_assist_daily_limit";
        public const string You = "TID_clan_you";
        public const string ToastRequestWait = "TID_clan_request_wait_item";
        public const string RequestItem = "TID_clan_item_request";
        public const string LifeItemRequest = "TID_clan_life_request";
    }
}
