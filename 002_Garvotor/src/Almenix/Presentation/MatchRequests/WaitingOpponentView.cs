/*
 * Waiting-for-opponent popup whose outcome stream emits PopupEvent.
 */
using UniRx;
using Almenix.Presentation.Navigations;

namespace Almenix.Presentation.MatchRequests
{
    public enum WaitingOpponentPopupEvent
    {
        /// <summary>
        /// Each member copies the PopupEvent number, so Confirmed is 0 and Expired 3, and casting
        /// between the two enums keeps the meaning.
        /// </summary>
        Confirmed = (int)PopupEvent.Confirmed,
        Cancelled = (int)PopupEvent.Cancelled,
        Closed = (int)PopupEvent.Closed,
        Expired = (int)PopupEvent.Expired
    }

    public interface WaitingOpponentView
    {
        void UpdateChallengeCounter(string remainingChallenge);

        void Close();

        void Cancel();

        void Expired();

        IObservable<PopupEvent> GetObservable();
    }
}
