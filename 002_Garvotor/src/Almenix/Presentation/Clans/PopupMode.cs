/*
 * Popup button layouts: a single Ok, or Ok with Cancel.
 */
namespace Almenix.Presentation.Clans
{
    public enum PopupMode
    {
        Ok,
        OkCancel
    }
}
