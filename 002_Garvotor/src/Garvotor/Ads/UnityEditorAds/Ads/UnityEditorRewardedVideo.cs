using Garvotor.Ads.Formats;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using Garvotor.Ads.UnityEditorAds.Views;
using Functional.Maybe;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Ads.UnityEditorAds.Ads
{
    public class UnityEditorRewardedVideo : UnityEditorAd<UnityEditorRewardedVideoView>, IRewardedVideo
    {
        private ISubject<RewardedVideoReward> onRewardEmmiter = new Subject<RewardedVideoReward>();

        public UnityEditorRewardedVideo(string providerId, string adUnitId) : base(providerId, adUnitId)
        {
        }

        protected override string ResourcePath => "Garvotor/Platform/Ads/UnityEditorRewardedVideo";

        public IObservable<RewardedVideoReward> OnReward => onRewardEmmiter;

        public Maybe<RewardedVideoReward> Reward { get; private set; }

        protected override void ConfigureAdView(UnityEditorRewardedVideoView view)
        {
            // Until the view reports a reward, Reward keeps its default value. A new subscription
            // is added each time ConfigureAdView runs.
            OnReward.Subscribe(reward => Reward = reward.ToMaybe());

            view.AddClickButtonHandler(() =>
            {
                onLeavingApplicationEmmiter.OnNext(Unit.Default);
            });
            view.AddCloseButtonHandler(() =>
            {
                onCloseEmmiter.OnNext(Unit.Default);
            });
            view.AddCloseButtonHandler(Dispose);
            
            view.SetAdUnitId(adUnitId);
            view.SetProviderId(providerId);

            view.AddRewardedHandler(() =>
            {
                // Every reward has the same fixed name and an amount of 10.
                onRewardEmmiter.OnNext(new RewardedVideoReward("maduro", 10));
            });
        }

        protected override void DisposeHandler()
        {
            if (view != null)
            {
                view.Destroy();
            }
        }
    }
}
