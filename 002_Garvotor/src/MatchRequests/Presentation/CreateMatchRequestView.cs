/*
 * View for creating a match request: sets title and description, updates remaining-time text, and
 * closes.
 */
namespace MatchRequests.Presentation
{
    public interface CreateMatchRequestView
    {
        void SetTitle(string title);
        
        void SetDescription(string description);

        void UpdateRemainingTime(string remainingChallenge);

        void Close();
    }
}
