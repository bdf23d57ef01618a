namespace SocialModule.Presentation.ItemRequests.Navigations
{
    /// <summary>
    /// The item request screens: the list, and going back to the screen before.
    /// </summary>
    public interface ItemRequestNavigator
    {
        void CreateItemRequestList(string referral);
        void Back();
        void Clear();
    }
}
