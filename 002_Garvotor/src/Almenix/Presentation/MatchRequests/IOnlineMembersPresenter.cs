/*
 * Lifecycle and query contract for a presenter that tracks and shows how many members are online.
 */
namespace Almenix.Presentation.MatchRequests
{
    public interface IOnlineMembersPresenter
    {
        void Init();
        void OnResume();
        void OnPause();
        void OnDestroy();

        int GetOnlineCount();

        /// <summary>
        /// Re-shows the online counter, for example after a match request hid it.
        /// </summary>
        void ShowOnlineMembers();
    }
}
