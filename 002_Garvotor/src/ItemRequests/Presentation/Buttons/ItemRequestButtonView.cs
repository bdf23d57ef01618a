/*
 * View for the item request button. It shows message text and a remaining-time display updated in
 * seconds. It has two separate enable switches, one for the button and one for its button
 * component.
 */
namespace ItemRequests.Presentation.Buttons
{
    public interface ItemRequestButtonView
    {
        void SetMessage(string message);
        void ShowRemainingTime();
        void HideRemainingTime();
        void UpdateRemainingTime(int secondsRemaining);
        void EnableButton();
        void DisableButton();
        void EnableButtonComponent();
        void DisableButtonComponent();
    }
}
