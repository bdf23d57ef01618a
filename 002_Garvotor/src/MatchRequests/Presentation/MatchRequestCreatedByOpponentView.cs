/*
 * Dialog for a match request from an opponent: Initialize takes identifier and type, and other
 * calls set description and button texts, show it and close it.
 */
namespace MatchRequests.Presentation
{
    public interface MatchRequestCreatedByOpponentView
    {
        void Initialize(string identifier, string type);
        void Show();
        void SetDescription(string description);
        void SetConfirmButtonText(string confirmButtonText);
        void SetCancelButtonText(string cancelButtonText);
        void Close();
    }
}
