/*
 * Real-time match request widget: create and challenge buttons, online and total member counts,
 * and a connection status message, each shown, hidden, updated or disabled separately.
 */
namespace Almenix.Presentation.MatchRequests
{
    public interface RealTimeMatchRequestWidgetView
    {
        void ShowCreateMatchRequestButton();

        void UpdateOnlineMembers(int membersOnline);

        void UpdateTotalMembers(int members);

        void HideChallengeButton();

        void DisableCreateMatchRequestButton();

        void ShowRequestConnectionStatusMessage(string message);

        void HideConnectionStatusMessage();

        void HideOnlineMembers();

        void ShowOnlineMembers();
    }
}
