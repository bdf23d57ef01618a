/*
 * Header kinds for a search results list, friends or other, passed to
 * SearchResultsWidget.ShowUsersWithHeader.
 */
namespace Garvotor.Sylania.Friends.UnityDelivery
{
    public enum Header
    {
        Friends,
        Other
    }
}
