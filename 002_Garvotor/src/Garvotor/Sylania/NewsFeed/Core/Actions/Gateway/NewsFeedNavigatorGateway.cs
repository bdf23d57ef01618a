/*
 * Lets the news feed code leave its module through a navigation call.
 */
namespace Garvotor.Sylania.NewsFeed.Core.Actions.Gateway
{
    public interface NewsFeedNavigatorGateway
    {
        void ExitModule();
    }
}
