/*
 * Runs the lucky-spin screen. Present activates the lazily built view, fetches the spin
 * configuration, requests a rewarded video, fills the roulette with up to ten prize slots and then
 * shows the view. A spin gesture plays a rewarded video. When the video succeeds, the wheel starts
 * spinning while the prize claim is fetched, then lands on the claimed slot, sends metrics,
 * requests the next ad and opens the reward modal. The spinEnabled flag, mirrored by the view's
 * beat animation, drops gestures while a spin is subscribed. Leaving goes through GoHome, and Hide
 * disposes unfinished spin subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.LuckySpin.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Utils;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Utils;
using Garvotor.Ads;
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Presentation {
    public class LuckySpinPresenter : Hideable {
        /// <summary>
        /// Prizes past this count are dropped by Take in ToSlotsConfiguration, so twelve prizes
        /// give ten slots.
        /// </summary>
        private const int RouletteSlots = 10;
        /// <summary>
        /// The same placement is used for IsAvailable, Show and Request, so the requested ad is the
        /// one that gets checked and played.
        /// </summary>
        private const string PlacementId = "reward-roulette";

        /// <summary>
        /// Collects the subscription of each spin started in OnVideoSuccess; Hide disposes it,
        /// which stops a spin still in progress.
        /// </summary>
        private readonly Utilities.Rx.Disposer subscriptions = Utilities.Rx.Disposer.Create();
        /// <summary>
        /// The first Get runs InitializeView, which creates roulettePresenter and wires the view's
        /// buttons.
        /// </summary>
        private readonly LazyInit<LuckySpinView> view;
        private readonly RouletteFactory rouletteFactory;
        private readonly LuckySpinNavigator navigator;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly RetrieveLuckySpin retrieveLuckySpin;
        /// <summary>
        /// The policy methods are captured as delegates, so each call asks the policy again and
        /// reflects the spins used so far.
        /// </summary>
        private readonly Func<bool> hasSpinAtLeastOnce;
        private readonly Func<bool> noMoreSpinsAvailable;
        private readonly Func<bool> hasNextSpinsAvailable;
        private readonly Func<int> spinsAmount;
        private readonly ClaimLuckySpinPrize claimLuckySpinPrize;
        private readonly LuckySpinRewardModalPresenter luckySpinRewardModalPresenter;
        private readonly LuckySpinAdviceModalPresenter luckySpinAdviceModalPresenter;
        private readonly ModalWidget generalModal;
        private readonly Translator translator;

        private readonly Metrics metrics;

        /// <summary>
        /// Set by ConfigureRoulette; GetSlot resolves a claimed prize id against it.
        /// </summary>
        private RouletteSlotsConfiguration rouletteSlotsConfiguration;
        /// <summary>
        /// Created in InitializeView, so it exists once GetView has been called at least once.
        /// </summary>
        private RouletteWidgetPresenter roulettePresenter;

        /// <summary>
        /// Starts true; it is false only while a spin chain is subscribed.
        /// </summary>
        private bool spinEnabled = true;

        public LuckySpinPresenter(LazyInit<LuckySpinView> view, RouletteFactory rouletteFactory, LuckySpinNavigator navigator, RewardedVideoService rewardedVideoService, RetrieveLuckySpin retrieveLuckySpin, ClaimLuckySpinPrize claimLuckySpinPrize, LuckySpinRewardModalPresenter luckySpinRewardModalPresenter, LuckySpinAdviceModalPresenter luckySpinAdviceModalPresenter, Metrics metrics, ModalWidget generalModal, LuckySpinSpinsAvailablePolicy luckySpinSpinsAvailablePolicy, Translator translator) {
            this.view = view;
            this.navigator = navigator;
            this.rouletteFactory = rouletteFactory;
            this.rewardedVideoService = rewardedVideoService;
            this.retrieveLuckySpin = retrieveLuckySpin;
            this.claimLuckySpinPrize = claimLuckySpinPrize;
            this.luckySpinRewardModalPresenter = luckySpinRewardModalPresenter;
            this.luckySpinAdviceModalPresenter = luckySpinAdviceModalPresenter;
            this.metrics = metrics;
            this.generalModal = generalModal;
            hasSpinAtLeastOnce = luckySpinSpinsAvailablePolicy.HasSpinAtLeastOnce;
            hasNextSpinsAvailable = luckySpinSpinsAvailablePolicy.HasNextSpinsAvailable;
            noMoreSpinsAvailable = luckySpinSpinsAvailablePolicy.NoMoreSpinsAvailable;
            spinsAmount = luckySpinSpinsAvailablePolicy.SpinsAmount;
            this.translator = translator;
        }

        /// <summary>
        /// GetView runs before the configuration request, so roulettePresenter already exists when
        /// ConfigureRoulette runs in the callback. The view is activated at once but only shown
        /// after the configuration arrives.
        /// </summary>
        public void Present() {
            var luckyRouletteView = GetView();
            luckyRouletteView.Activate();

            RetrieveLuckySpin()
                .Subscribe(configuration => {
                    // An ad is requested before any gesture so the first spin can find one
                    // available.
                    RequestVideoAd();
                    SetSpinEnabled(true);

                    ConfigureRoulette(ToSlotsConfiguration(configuration.GetPrizes()));
                    luckyRouletteView.SetTutorialText(translator.Translate("TID_lucky_spin_first_try"));
                    luckyRouletteView.Show();
                });
        }

        /// <summary>
        /// The IsInstantiated check keeps Hide from building the view only to deactivate it.
        /// </summary>
        public void Hide() {
            if (view.IsInstantiated()) {
                GetView().Desactivate();
            }

            subscriptions.Dispose();
        }

        private void GoHome() {
            // Spinning from the confirmation modal goes through the same gesture path, including
            // the spinEnabled and video checks.
            luckySpinAdviceModalPresenter.OnSpin = () => OnSpinGesture();
            // Confirmation is asked for only when the player has spun at least once and further
            // spins remain. Otherwise the player leaves at once.
            // The metric takes the spins available; the policy tells only whether any are left
            // (1) or not (0).
            bool hasSpinsLeft = hasSpinAtLeastOnce() && hasNextSpinsAvailable();
            if (hasSpinsLeft) {
                metrics.LeaveLuckySpin(hasNextSpinsAvailable() ? 1 : 0);
                ShowConfirmationModal();
            }
            else {
                metrics.LeaveLuckySpin(hasNextSpinsAvailable() ? 1 : 0);
                navigator.OnGoBack();
            }
        }

        private void ShowConfirmationModal() {
            // OnLeave is reassigned on each call; it logs the close metric, then returns home.
            luckySpinAdviceModalPresenter.OnLeave = () => {
                metrics.CloseLuckySpin();
                navigator.OnGoBack();
            };
            luckySpinAdviceModalPresenter.Present();
        }

        public Type GetViewType() => typeof(LuckySpinView);

        /// <summary>
        /// Both the view's spin button and the advice modal call this with the default clockwise
        /// direction. While a spin is running the gesture does nothing. A successful video passes
        /// the direction to OnVideoSuccess; a cancelled one requests a fresh ad.
        /// </summary>
        private void OnSpinGesture(SpinDirection spinDirection = SpinDirection.Clockwise) {
            if (!SpinEnabled()) {
                return;
            }

            if (VideoRewardNotAvailable()) {
                ShowVideoNotAvailableModal();
            }
            else {
                rewardedVideoService.Show(PlacementId, () => OnVideoSuccess(spinDirection), OnVideoCancel);
            }
        }

        private bool VideoRewardNotAvailable() {
            return !rewardedVideoService.IsAvailable(PlacementId);
        }

        private void ShowVideoNotAvailableModal() {
            var buttonTitle = translator.Translate("TID_ok");
            var title = translator.Translate("TID_answer_incorrect_002");
            var content = translator.Translate("TID_video_ads_not_available");

            // The alert's action is empty, so the player stays on the screen with spinning still
            // enabled.
            generalModal.ShowAlert(title, content, buttonTitle, () => { });
        }


        /// <summary>
        /// The wheel starts spinning right away while the claim is in flight. The spin-start event
        /// is mapped to null and merged with the claim, and First takes the claim once it arrives.
        /// </summary>
        private void OnVideoSuccess(SpinDirection spinDirection) {
            // The null spin-start value is filtered out, so SpinTo always receives the claim.
            // Reordering this chain changes which value reaches SpinTo.
            var spinSubscription = roulettePresenter.StartSpin()
                .Select(_ => (LuckySpinClaim)null)
                .Merge(claimLuckySpinPrize.Execute())
                .Where(claim => claim != null)
                .First()
                .SelectMany(config => SpinTo(spinDirection, config))
                .DoOnSubscribe(() => SetSpinEnabled(false))
                .Finally(() => SetSpinEnabled(true))
                .Subscribe();

            // DoOnSubscribe turned spinning off when Subscribe ran. Finally turns it back on once
            // the chain completes, errors or is disposed, so disposal from Hide also re-enables
            // it.
            subscriptions.Add(spinSubscription);
        }

        private void OnVideoCancel() {
            // Another ad is requested so the next gesture can find one available.
            RequestVideoAd();
        }

        /// <summary>
        /// The index counter is captured by the lambda and incremented once per projected prize
        /// while ToList evaluates the query. Slots therefore get indexes 0 to n-1 in prize order;
        /// twelve prizes give slots 0 to 9.
        /// </summary>
        private static RouletteSlotsConfiguration ToSlotsConfiguration(List<LuckySpinPrize> prizes) {
            int index = 0;
            var slots = prizes.Take(RouletteSlots)
                .Select(config => ToSlot(config, index++)).ToList();
            return new RouletteSlotsConfiguration(slots);
        }

        private static RouletteSlot ToSlot(LuckySpinPrize config, int index) {
            var slotIndex = index;
            var id = config.GetId();
            var name = config.GetType();
            // Loot-box slots carry amount 0, and every other slot carries the prize's own amount.
            var amount = name == "loot_box" ? 0 : config.GetAmount();
            var slot = new RouletteSlot(id, slotIndex, name, amount);
            return slot;
        }

        /// <summary>
        /// The spin sound is turned off. The configuration is stored after the roulette is set up,
        /// so later claims can be resolved by GetSlot.
        /// </summary>
        private void ConfigureRoulette(RouletteSlotsConfiguration slotsConfiguration) {
            var rouletteConfiguration = new RouletteConfiguration.Builder()
                .Slots(slotsConfiguration)
                .PlaySpinSound(false)
                .Build();

            roulettePresenter.Configure(rouletteConfiguration);
            roulettePresenter.SetRouletteActive(true);
            rouletteSlotsConfiguration = slotsConfiguration;
        }

        /// <summary>
        /// The landing slot is the configured slot whose id matches the claim. For each value the
        /// roulette's SpinTo emits, metrics are sent first, then a new ad is requested, then the
        /// reward modal opens.
        /// </summary>
        private IObservable<Unit> SpinTo(SpinDirection spinDirection, LuckySpinClaim configuration) {
            var landingSlot = GetSlot(configuration.GetId());
            var rewards = configuration.GetRewards();

            return roulettePresenter.SpinTo(landingSlot, spinDirection)
                .Do(_ => {
                    SendMonetizationMetrics(rewards, landingSlot.GetName());
                    RequestVideoAd();
                    ShowReward(landingSlot, rewards);
                });
        }

        private RouletteSlot GetSlot(int slotId) {
            return rouletteSlotsConfiguration.GetById(slotId);
        }

        private IObservable<LuckySpinConfiguration> RetrieveLuckySpin() {
            return retrieveLuckySpin.Execute();
        }

        private LuckySpinView GetView() {
            // InitializeView is passed in here, so whichever call reaches GetView first also
            // builds the roulette presenter.
            return view.Get(InitializeView);
        }

        /// <summary>
        /// The back button goes to GoHome, and the spin button uses the default direction.
        /// </summary>
        private void InitializeView(LuckySpinView view) {
            var rouletteWidget = view.GetRouletteWidget();
            roulettePresenter = rouletteFactory.CreateRoulette(rouletteWidget);

            view.OnSpinAction = () => OnSpinGesture();
            view.OnBackAction = GoHome;
        }

        private void ShowReward(RouletteSlot slot, List<Reward> rewards) {
            // OnCollect is reassigned on every reward, replacing the previous handler.
            luckySpinRewardModalPresenter.Present(slot, rewards);
            luckySpinRewardModalPresenter.OnCollect = OnHideRewardModal;
        }

        /// <summary>
        /// After collecting, the player leaves if the policy says no spins remain; otherwise the
        /// view shows the second-try prompt.
        /// </summary>
        private void OnHideRewardModal() {
            if (noMoreSpinsAvailable()) {
                navigator.OnGoBack();
            }
            else {
                GetView().ShowNextSpin(translator.Translate("TID_lucky_spin_second_try"));
            }
        }

        private void RequestVideoAd() {
            rewardedVideoService.Request(PlacementId);
        }

        private void SendMonetizationMetrics(List<Reward> rewards, string slotName) {
            // The spin count is read when the reward lands, not when the spin started.
            metrics.MonetizationLuckySpinReward(rewards, slotName, spinsAmount());
        }

        private bool SpinEnabled() {
            return spinEnabled;
        }

        private void SetSpinEnabled(bool spinEnabled) {
            // GetView may build the view here if nothing else has. The beat animation runs exactly
            // when spinning is allowed.
            var view = GetView();
            view.SetBeatAnimation(spinEnabled);
            this.spinEnabled = spinEnabled;
        }
    }
}
