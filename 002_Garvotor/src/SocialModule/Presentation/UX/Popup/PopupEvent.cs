/*
 * How a popup was closed: by its accept or close button.
 */
namespace SocialModule.Presentation.UX.Popup
{
    public enum PopupEvent
    {
        Accept,
        Close
    }
}
