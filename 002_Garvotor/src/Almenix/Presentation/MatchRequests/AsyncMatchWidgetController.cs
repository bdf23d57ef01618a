/*
 * Controls a challenge button widget: Awake builds and initialises its presenter, routes button
 * clicks to it and hides the widget, which stays hidden until a Bind call lets the presenter
 * decide whether to show it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Almenix.Presentation.MatchRequests
{
    public class AsyncMatchWidgetController : MonoBehaviour, AsyncMatchWidgetView
    {
        public Button ChallengeBtn;
        private AsyncMatchWidgetPresenter presenter;

        private IDisposable disposable;
        
        private void Awake()
        {
            presenter = MatchRequestsPresenterProvider.ProvidePresenter(this);
            presenter.Init();

            disposable = ChallengeBtn.OnClickAsObservable()
                .Subscribe(unit => presenter.OnChallengeBtnClick());

            // The widget starts hidden; only ShowChallengeButton, reached through Bind, turns it
            // on.
            gameObject.SetActive(false);
        }

        public void ShowChallengeButton()
        {
            gameObject.SetActive(true);
        }

        public void HideChallengeButton()
        {
            gameObject.SetActive(false);
        }

        public void Bind(string requestBy, string userId)
        {
            presenter.OnBindInvolvedUsers(requestBy, userId);
        }

        /// <summary>
        /// The score tiles bind with the async match feature's state: off, the button stays hidden.
        /// </summary>
        public void Bind(string requestBy, string userId, bool enableAsyncMatch)
        {
            if (enableAsyncMatch)
            {
                Bind(requestBy, userId);
            }
            else
            {
                HideChallengeButton();
            }
        }

        private void OnDestroy()
        {
            // Releases the click subscription made in Awake.
            disposable.Dispose();
        }
    }
}
