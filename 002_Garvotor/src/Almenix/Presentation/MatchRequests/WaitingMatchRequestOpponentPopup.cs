/*
 * Popup shown while a match request waits for an opponent. OnCreate builds a
 * WaitingOpponentPresenter, fades the popup in, and starts the presenter once the fade has run;
 * from then on the presenter drives the label and the ending. Expired, Close and Cancel all go
 * through one teardown that publishes a single PopupEvent and destroys the popup.
 */
using System;
using Almenix.Presentation.Navigations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.MatchRequests
{
    public class WaitingMatchRequestOpponentPopup : ScreenLifeCycle, WaitingOpponentView
    {
        public Button CancelButton;
        public Text CancelText;

        public Utils.TweenAlphaCanvasGroup tween;

        /// <summary>
        /// Created in OnCreate, so GetObservable returns null before that. SetPopupEvent emits one
        /// event on it and then completes it.
        /// </summary>
        Subject<PopupEvent> subject;
        WaitingOpponentPresenter presenter;
        readonly CompositeDisposable disposables = new CompositeDisposable();

        public WaitingMatchRequestOpponentPopup()
        {
        }

        public override void OnPause()
        {
        }

        public override void OnResume(string referral)
        {
        }

        public override void OnCreate(Bundle bundle)
        {
            presenter = WaitingOpponentPresenterProvider.ProvidePresenter(this);
            subject = new Subject<PopupEvent>();
            RegisterSubscriptions();
            tween.PlayForward();
        }

        void RegisterSubscriptions()
        {
            disposables.Add(CancelButton.OnClickAsObservable()
                                        .Subscribe(_ => {
                                            presenter.OnCancelChallengeButtonPressed();
                                        }));

            // Delays presenter.Init until the fade-in ends, reading tween.Duration as
            // milliseconds: a Duration of 300 starts the countdown 300 ms after OnCreate. The
            // timer is held in disposables, so a popup closed earlier never calls Init.
            disposables.Add(Observable.Timer(TimeSpan.FromMilliseconds(tween.Duration))
                                        .Subscribe(_ => {
                                            Init();
                                        }));
        }

        void Init()
        {
            presenter.Init();
        }

        public void Expired()
        {
            SetPopupEvent(PopupEvent.Expired);
        }

        public void Close()
        {
            SetPopupEvent(PopupEvent.Closed);
        }

        public void Cancel()
        {
            SetPopupEvent(PopupEvent.Cancelled);
        }

        void DisableCancelButton()
        {
            CancelButton.enabled = false;
        }

        public void UpdateChallengeCounter(string remainingChallenge)
        {
            CancelText.text = remainingChallenge;
        }

        /// <summary>
        /// The event goes out before the subject is completed and disposed. Subscriptions are
        /// dropped before the object is destroyed, so no later click or timer reaches a closed
        /// popup. The destroy then runs OnDestroy, which stops the presenter.
        /// </summary>
        void SetPopupEvent(PopupEvent popupEvent)
        {
            DisableCancelButton();
            subject.OnNext(popupEvent);
            subject.OnCompleted();
            subject.Dispose();
            DisposeSubscriptions();
            DestroyIt();
        }

        void DestroyIt()
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }

        void OnDestroy()
        {
            DisposeSubscriptions();
            presenter.OnDestroy();
        }

        /// <summary>
        /// Both SetPopupEvent and OnDestroy call this, hence the IsDisposed check.
        /// </summary>
        void DisposeSubscriptions()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
            disposables.Clear();
        }

        public IObservable<PopupEvent> GetObservable()
        {
            return subject;
        }
    }
}
