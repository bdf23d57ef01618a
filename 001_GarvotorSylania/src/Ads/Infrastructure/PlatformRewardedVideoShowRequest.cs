/*
 * Turns one rewarded-video show into observables for click, close, reward failure and the final
 * result. OnFinished waits after each close for a reward and then sets hasFinished. After that,
 * any reward is reported as failed through OnRewardFail.
 */
using Garvotor.Ads.Framework;
using UniRx;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class PlatformRewardedVideoShowRequest
    {
        private readonly ISubject<Unit> OnCloseSubject = new Subject<Unit>();
        private readonly ISubject<Unit> OnClickSubject = new Subject<Unit>();
        /// <summary>
        /// This is a ReplaySubject, so a reward that came before the close is still seen by
        /// WaitRewardOrTimeout.
        /// </summary>
        private readonly ISubject<bool> OnRewardSubject = new ReplaySubject<bool>();

        private readonly PlatformAdService adsService;
        private bool hasFinished;

        public PlatformRewardedVideoShowRequest(PlatformAdService adsService)
        {
            this.adsService = adsService;
        }

        public bool Show(string placementId)
        {
            return adsService.Show(placementId, new AdEvents
            {
                OnClose = () =>
                {
                    OnCloseSubject.OnNext(Unit.Default);
                },
                OnLeavingApplication = () =>
                {
                    OnClickSubject.OnNext(Unit.Default);
                },
                OnReward = _ =>
                {
                    // Emits true while no result has been given, and false once OnFinished has
                    // produced one.
                    OnRewardSubject.OnNext(!hasFinished);
                }
            });
        }

        public IObservable<Unit> OnClick()
        {
            return OnClickSubject;
        }

        public IObservable<bool> OnRewardFail()
        {
            return OnRewardSubject.Where(success => !success);
        }

        public IObservable<Unit> OnClose()
        {
            return OnCloseSubject;
        }

        public IObservable<bool> OnFinished()
        {
            return OnCloseSubject
                .SelectMany(_ => WaitRewardOrTimeout())
                .Do(_ => hasFinished = true);
        }

        private IObservable<bool> WaitRewardOrTimeout()
        {
            // Take(1) picks the first reward ever emitted, replayed if it came earlier. If none
            // arrives within 2 seconds, the timeout error becomes false.
            return OnRewardSubject
                .Take(1)
                .Timeout(System.TimeSpan.FromSeconds(2))
                .Catch<bool, System.Exception>(e => Observable.Return(false));
        }
    }
}
