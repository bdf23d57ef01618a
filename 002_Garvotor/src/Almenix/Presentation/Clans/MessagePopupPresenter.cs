/*
 * Bind receives a MessagePopupController; OnLoad takes no arguments, and OnCancel is given an
 * identifier and a type string.
 */
namespace Almenix.Presentation.Clans
{
    public interface MessagePopupPresenter
    {
        void Bind(MessagePopupController controller);

        void OnLoad();

        void OnCancel(string identifier, string type);
    }
}
