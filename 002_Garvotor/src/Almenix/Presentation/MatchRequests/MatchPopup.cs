/*
 * Shows an incoming match request as a popup that slides in, lets the player confirm or cancel,
 * and reports the choice as a single event before destroying itself. OnCreate creates a Subject,
 * gets a presenter from MatchPopupFactory for this view, passes it the bundle values, wires the
 * two buttons to the presenter and starts the enter tween. The presenter decides the outcome and
 * calls back ConfirmAndClose or CancelAndClose. Those play the leave tween, emit one MatchEvent to
 * observers of GetObservable, complete the stream and schedule destruction. OnDestroy releases the
 * button subscriptions and the presenter's own subscriptions.
 */
using Almenix.Presentation.Navigations;
using UnityEngine;
using UnityEngine.UI;
using Quadevel.Presentation.Views.Tweening;
using Almenix.Utils;
using UniRx;
using System;
using Garvotor.I18n;
using Functional.Maybe;

namespace Almenix.Presentation.MatchRequests
{
    public class MatchPopup : ScreenLifeCycle, MatchPopupView
    {
        /// <summary>
        /// Bundle keys shared by GetBundle and OnCreate; both sides must use the same constants for
        /// values to round-trip.
        /// </summary>
        private const string RequesterNameParam = "requesterName";
        private const string ClanIdParam = "clanId";
        private const string TTlParam = "ttl";

        /// <summary>
        /// Enter and leave tween lengths in seconds; the leave duration is shorter than the 0.5 s
        /// destroy delay in FirePopupEventAndClose, so the slide-out can finish before the object
        /// is destroyed.
        /// </summary>
        private const float tweenEnterDuration = 0.4f;
        private const float tweenLeaveDuration = 0.2f;

        public GameObject Container;
        public Button ConfirmButton;
        public Button CancelButton;
        public Text MessageText;

        /// <summary>
        /// Either the TweenPosition already on Container or one added by ConfigureTween; null until
        /// OnCreate has run.
        /// </summary>
        private TweenPosition tween;

        private readonly CompositeDisposable disposables = new CompositeDisposable();

        /// <summary>
        /// Created in OnCreate and disposed after the first event, so it carries at most one
        /// MatchEvent per popup.
        /// </summary>
        private Subject<MatchEvent> subject;
        private MatchPopupPresenter presenter;

        public enum MatchEvent
        {
            Confirmed,
            Cancelled
        }

        /// <summary>
        /// Packs the arguments under the key constants for navigation; OnCreate reads them back
        /// with matching types, and a missing value arrives as the type default.
        /// </summary>
        public static Bundle GetBundle(string requesterName, string clanId, int ttl)
        {
            Bundle bundle = new Bundle();

            bundle.Set(requesterName, RequesterNameParam);
            bundle.Set(clanId, ClanIdParam);
            bundle.Set(ttl, TTlParam);
            return bundle;
        }

        public override void OnPause()
        {
        }

        public override void OnResume(string referral)
        {
        }

        /// <summary>
        /// The subject is created first because every close path ends in FirePopupEventAndClose,
        /// which uses it, and the presenter must exist before the button handlers can call it.
        /// </summary>
        public override void OnCreate(Bundle bundle)
        {
            subject = new Subject<MatchEvent>();
            
            presenter = MatchPopupFactory.ProvidePresenter(this);

            // A missing key yields null for the strings and 0 for the ttl through OrElseDefault.
            presenter.OnCreate(
                bundle.Get<string>(RequesterNameParam).OrElseDefault(),
                bundle.Get<string>(ClanIdParam).OrElseDefault(),
                bundle.Get<int>(TTlParam).OrElseDefault());

            SubscribeToButtons();
            
            ConfigureTween();
        }

        private void SubscribeToButtons()
        {
            disposables.Add(ConfirmButton.OnClickAsObservable().Subscribe(_ => presenter.OnAcceptMatchRequest()));
            disposables.Add(CancelButton.OnClickAsObservable().Subscribe(_ => presenter.OnDismissMatchRequest()));
        }

        /// <summary>
        /// Reuses a TweenPosition on Container if one is present. Otherwise it calls StretchTop
        /// with the LayoutElement's preferred height and adds a bounce tween from that height down
        /// to zero. For example, a preferredHeight of 200 moves from (0,200,0) to the origin over
        /// 0.4 s.
        /// </summary>
        private void ConfigureTween()
        {
            tween = Container.GetComponent<TweenPosition>();

            if (tween == null)
            {
                var layoutElement = GetComponent<LayoutElement>();

                var toPosition = new Vector3(0, layoutElement.preferredHeight, 0);
                gameObject.StretchTop(layoutElement.preferredHeight);

                tween = Container.AddComponent<TweenPosition>();
                tween.PlayMethod = Tweener.Method.BounceIn;
                tween.From = toPosition;
                tween.To = Vector3.zero;
                tween.Duration = tweenEnterDuration;
            }

            tween.PlayForward();
        }

        /// <summary>
        /// Exposes the subject read-only; a caller must subscribe before the popup closes to
        /// receive its single event.
        /// </summary>
        public IObservable<MatchEvent> GetObservable()
        {
            return subject;
        }

        public virtual void ConfirmAndClose()
        {
            PlayTweenReverse();
            FirePopupEventAndClose(MatchEvent.Confirmed);
        }

        /// <summary>
        /// Switches the same tween to ease-in-out with the shorter leave duration and plays it
        /// backwards, from To toward From; does nothing when no tween exists.
        /// </summary>
        private void PlayTweenReverse()
        {
            if (tween == null)
            {
                return;
            }

            tween.PlayMethod = Tweener.Method.EaseInOut;
            tween.Duration = tweenLeaveDuration;
            tween.PlayReverse();
        }

        public virtual void CancelAndClose()
        {
            PlayTweenReverse();
            FirePopupEventAndClose(MatchEvent.Cancelled);
        }

        public void SetRequesterName(string requesterName)
        {
            // Passes the resolved name to Refresh on the I18nText component attached to
            // MessageText.
            MessageText.transform.GetComponent<I18nText>().Refresh(requesterName);
        }

        /// <summary>
        /// Observers get exactly this one event followed by completion, and the subject is then
        /// disposed. With a tween, destruction waits 0.5 s so the 0.2 s leave animation plays;
        /// without one the popup is destroyed at once.
        /// </summary>
        private void FirePopupEventAndClose(MatchEvent popupEvent)
        {
            subject.OnNext(popupEvent);
            subject.OnCompleted();
            subject.Dispose();

            if (tween != null)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.5))
                    .Subscribe(_ => DestroyIt());
            }
            else
            {
                DestroyIt();
            }
        }

        private void DestroyIt()
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// Unity calls this on destruction; the presenter's OnDestroy drops its ttl timer and
        /// cancellation listeners so they no longer call into this view.
        /// </summary>
        private void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
            presenter.OnDestroy();
        }

        /// <summary>
        /// When the application goes into the background the popup is destroyed without emitting
        /// any MatchEvent.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                DestroyIt();
            }
        }
    }
}
