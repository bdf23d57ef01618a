/*
 * Editor provider that logs the dialog texts instead of showing UI. It does so only on every
 * attemptsToShow-th call to ShowWith; the other calls just count.
 */
using Garvotor.AppRater.Configuration;
using UnityEngine;

namespace Garvotor.AppRater.Domain.Providers
{
    public class AppRaterEditor : IAppRaterProvider
    {
        private int _currentAttempts;
        private int _attemptToShow;

        public void Configure(string appId, int attemptsToShow)
        {
            Debug.Log("Editor App Rater Configured");
            _attemptToShow = attemptsToShow;
        }

        public void ShowWith(AppRaterData data)
        {
            // A skipped call only increments the counter, and a shown one resets it, so showing
            // repeats on a fixed cycle.
            if (!ShouldShowAppRater())
            {
                IncrementAttempts();
                return;
            }

            ResetAttempts();

            Debug.Log("Showing App rater with: ");
            Debug.Log("Title: " + data.Title);
            Debug.Log("Message: " + data.Message);
            Debug.Log("RateNowLabel: " + data.RateNowLabel);
            Debug.Log("RateLaterLabel: " + data.RateLaterLabel);
            Debug.Log("NotNowLabel: " + data.NotNowLabel);
        }

        private void ResetAttempts()
        {
            _currentAttempts = 0;
        }

        private void IncrementAttempts()
        {
            _currentAttempts++;
        }

        private bool ShouldShowAppRater()
        {
            // With 3: the first and second calls raise the counter to 1 and 2. The third sees 2 >=
            // 2, resets to 0 and logs. With 0 or 1, every call logs.
            return _currentAttempts >= (_attemptToShow - 1);
        }
    }
}
