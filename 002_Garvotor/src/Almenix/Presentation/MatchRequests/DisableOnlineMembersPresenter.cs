/*
 * Online members presenter whose lifecycle calls do nothing. It reports zero members online and
 * never changes the widget.
 */
namespace Almenix.Presentation.MatchRequests
{
    public class DisableOnlineMembersPresenter : IOnlineMembersPresenter
    {
        public void Init()
        {
        }

        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public void OnDestroy()
        {
        }

        /// <summary>
        /// Zero is what MatchRequestPresenter would pass as the online count in its analytics
        /// events.
        /// </summary>
        public int GetOnlineCount()
        {
            return 0;
        }

        public void ShowOnlineMembers()
        {
        }
    }
}
