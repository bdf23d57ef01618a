/*
 * Clan info popup contract; EmitJoinSucceedEvent pairs with OnJoinSucceed, the only
 * InfoClanPopupEvent member.
 */
namespace Almenix.Presentation.Clans.InfoClan
{
    public enum InfoClanPopupEvent
    {
        OnJoinSucceed
    }

    public interface InfoClanPopupView
    {
        void Close();

        void OpenInfo();

        void SetTitleText(string getText);

        void ShowJoinButton();

        void HideJoinButton();

        void EmitJoinSucceedEvent();
    }
}
