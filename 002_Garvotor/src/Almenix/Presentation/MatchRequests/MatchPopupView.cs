/*
 * Match popup: confirm or cancel, then close, and set the requester name.
 */
namespace Almenix.Presentation.MatchRequests
{
    public interface MatchPopupView
    {
        void ConfirmAndClose();

        void CancelAndClose();

        void SetRequesterName(string requesterName);
    }
}
