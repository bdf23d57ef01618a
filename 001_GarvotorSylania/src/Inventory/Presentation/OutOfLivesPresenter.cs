/*
 * Drives the out-of-lives modal. On Present it fills in the gold refill cost and decides which of
 * the life request, pay-to-refill and rewarded video buttons appear, then it reacts to their
 * clicks. Paying, a granted or cancelled video reward, or a lives refill reported by
 * LivesRefillService all end in Hide. Hide unsubscribes from the refill event, disposes the lives
 * timer and closes the modal. PrepareVideoReward is meant to run ahead of Present, because the
 * video button only appears if an ad for the placement is already loaded. WhenHidden fires
 * whenever the modal reports that it has closed.
 */
using System;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Inventory.Shared;
using Garvotor.Sylania.Inventory.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Inventory.Presentation
{
    public class OutOfLivesPresenter : Hideable
    {
        private readonly LazyInit<OutOfLivesModal> view;
        private readonly OutOfLivesShopPopupGateway outOfLivesShopPopupGateway;
        private readonly OutOfLivesNavigator navigator;
        /// <summary>
        /// Handed to the lives counter widget when it is created and disposed in Dispose, so the
        /// widget's subscriptions end when the modal is torn down.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly LivesCounterWidgetFactory livesCounterWidgetPresenterFactory;
        private readonly LivesRefillService livesRefillService;
        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;
        public event Action WhenHidden = () => { };
        /// <summary>
        /// Created together with the modal in GetView, which is why Dispose only touches it once
        /// the view exists.
        /// </summary>
        private LivesCounterWidgetPresenter timerPresenter;
        private readonly Func<IObservable<Unit>> synchronizeInventory;
        private readonly Func<IObservable<Unit>> payToRefillLives;
        private readonly Func<bool> canPayToRefill;
        private readonly Func<int> goldCostToRefillLives;
        private readonly Func<bool> videoRewardAvailable;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly Func<RewardReferral, IObservable<Unit>> addVideoReward;
        private OutOfLivesReferral referral;
        /// <summary>
        /// The same placement id is used to request, check and show the ad, so all three calls
        /// refer to one rewarded video slot.
        /// </summary>
        private const string PlacementId = "out-of-lives-reward";
        private const RewardReferral VideoRewardReferral = RewardReferral.OutOfLivesVideo;

        protected OutOfLivesPresenter()
        {
        }
        
        public OutOfLivesPresenter(
            LazyInit<OutOfLivesModal> view, 
            OutOfLivesShopPopupGateway outOfLivesShopPopupGateway, 
            OutOfLivesNavigator navigator,
            LivesCounterWidgetFactory livesCounterWidgetPresenterFactory, 
            LivesRefillService livesRefillService,
            PayToRefillLivesPresenterService payToRefillService, FeatureChecker featureChecker, Metrics metrics, 
            RewardedVideoService rewardedVideoService,
            AddReward addReward,
            LoaderView spinnerLoader)
        {
            this.view = view;
            this.outOfLivesShopPopupGateway = outOfLivesShopPopupGateway;
            this.navigator = navigator;
            this.livesRefillService = livesRefillService;
            this.livesCounterWidgetPresenterFactory = livesCounterWidgetPresenterFactory;
            this.featureChecker = featureChecker;
            this.metrics = metrics;
            this.rewardedVideoService = rewardedVideoService;
            videoRewardAvailable = featureChecker.IsOutOfLivesVideoRewardEnabled;
            addVideoReward = addReward.Execute;
            // The gold payment runs behind the spinner loader and always charges the refill to the
            // out-of-lives popup location.
            payToRefillLives = () => payToRefillService.PayToRefillLives(SubstractedAt.OutOfLivesPopup).ShowLoading(spinnerLoader);
            canPayToRefill = payToRefillService.CanPayToRefill;
            goldCostToRefillLives = payToRefillService.GoldCostToRefillLives;
        }

        private OutOfLivesModal GetView()
        {
            // Button handlers and the timer presenter are set up in the callback given to
            // view.Get, so Present and Hide work with a modal already wired to this presenter.
            return view.Get(outOfLivesModal =>
            {
                outOfLivesModal.OnPayToRefillClick += OnPayToRefill;
                outOfLivesModal.OnLifeRequestButtonClick += OnLifeRequestButtonClick;
                outOfLivesModal.OnClose += OnModalClose;
                outOfLivesModal.OnWatchVideo += WatchVideoReward();

                timerPresenter = livesCounterWidgetPresenterFactory.Create(outOfLivesModal.timer, subscriptions);
            });
        }

        public virtual void Present(OutOfLivesReferral outOfLivesReferral)
        {
            // Any lives refill while the modal is up closes it. Dispose removes this handler
            // again, so each Present needs a matching Hide or Dispose, or repeated Presents stack
            // duplicate handlers.
            livesRefillService.OnLivesRefill += Hide;
            referral = outOfLivesReferral;
            var modal = GetView();
            modal.Show(goldCostToRefillLives());
            modal.ShowLifeRequestButton(IsLifeRequestEnabled());
            modal.ShowPayToRefillButton();
            // The video button needs both the feature flag and an ad already loaded for
            // PlacementId, and metrics record the same combined value.
            var hasVideoReward = videoRewardAvailable() && HasVideoLoaded();
            modal.ShowVideoRewardButton(hasVideoReward);
            timerPresenter.PresentFromOutOfLives();
            metrics.ShowOutOfLives(outOfLivesReferral, hasVideoReward);
        }

        /// <summary>
        /// Requests the ad ahead of time, only when the feature is on, so HasVideoLoaded can
        /// already be true by the time Present runs.
        /// </summary>
        public virtual void PrepareVideoReward()
        {
            if(videoRewardAvailable())
                rewardedVideoService.Request(PlacementId);
        }

        private bool HasVideoLoaded()
        {
            return rewardedVideoService.IsAvailable(PlacementId);
        }

        private Action WatchVideoReward()
        {
            return () =>
            {
                rewardedVideoService.Show(PlacementId, OnReward, OnCancelReward);
            };
        }

        private void OnReward()
        {
            // The modal closes only after the reward grant emits.
            addVideoReward(VideoRewardReferral).Subscribe((_) => Hide());
        }

        private void OnCancelReward()
        {
            // A cancelled video is logged and still closes the modal.
            metrics.CancelClassicVideoReward(VideoRewardReferral);
            Hide();
        }

        private bool IsPayToRefillEnabled()
        {
            return canPayToRefill();
        }

        private bool IsLifeRequestEnabled()
        {
            return featureChecker.IsShowTeamsEnabled() && featureChecker.IsItemRequestEnabled();
        }

        public void OnPayToRefill()
        {
            // With enough gold the refill is bought and the modal closes after it emits. Otherwise
            // the shop popup opens for the referral's location and the modal is left open.
            if (IsPayToRefillEnabled()) 
                payToRefillLives().Subscribe((_) => Hide());
            else
            {
                var shopLocation = GetShopLocationFromOutOfLivesReferral(referral);
                outOfLivesShopPopupGateway.ShowShopPopup(shopLocation);
            }
        }

        public virtual void OnLifeRequestButtonClick()
        {
            // Dispose runs first, so a lives refill arriving while the modal closes cannot call
            // Hide again. Navigation waits until the modal's close emits.
            Dispose();
            GetView().Hide().Subscribe((_) => navigator.ShowItemRequestScreen());
        }

        public virtual void Hide()
        {
            Dispose();
            // The guard avoids creating the modal through GetView just to close it when Hide is
            // called before Present ever built it.
            if(view.IsInstantiated())
                GetView().Hide().Subscribe();
        }

        public Type GetViewType()
        {
            return typeof(OutOfLivesModal);
        }

        private void Dispose()
        {
            // timerPresenter only exists once the view has been built in GetView, hence the guard.
            if (view.Instantiated)
            {
                timerPresenter.Dispose();
            }
            livesRefillService.OnLivesRefill -= Hide;
            subscriptions.Dispose();
        }

        private void OnModalClose()
        {
            WhenHidden();
        }

        private ShopLocation GetShopLocationFromOutOfLivesReferral(OutOfLivesReferral outOfLivesReferral)
        {
            switch (outOfLivesReferral)
            {
                // Streaks mode maps to its own shop location, and any other referral value falls
                // to the default popup location.
                case OutOfLivesReferral.StreaksMode:
                    return ShopLocation.OutOfLivesPopupConsumption;
                default:
                    return ShopLocation.OutOfLivesPopup;
                   
            }
        }
    }
}
