/*
 * Shows or hides the asynchronous match challenge button.
 */
namespace Almenix.Presentation.MatchRequests
{
    public interface AsyncMatchWidgetView
    {
        void HideChallengeButton();

        void ShowChallengeButton();
    }
}
