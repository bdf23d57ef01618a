/*
 * Fills the reward modal for a landed slot and relays its collect button. Several rewards use the
 * "pu_box" container. A single reward uses a container named from its currency, with "_box"
 * appended for loot-box slots. Collecting plays the feedback animation, hides the modal, then
 * invokes OnCollect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.UnityDelivery;
using Garvotor.Sylania.LuckySpin.Utils;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Presentation {
    public class LuckySpinRewardModalPresenter {
        protected LuckySpinRewardModalPresenter() { }

        public LuckySpinRewardModalPresenter(LazyInit<LuckySpinRewardModal> modal) {
            this.modal = modal;
        }

        public virtual void Present(RouletteSlot slot, List<Reward> rewards) {
            // DoOnCollect is attached through the initializer passed to Get.
            var view = modal.Get(view => view.OnCollect += DoOnCollect);
            if (rewards.Count > 1) {
                view.ShowMultipleRewards(rewards, "pu_box");
            }
            else {
                // An empty reward list reaches this branch, and First throws
                // InvalidOperationException.
                var reward = rewards.First();
                var currency = reward.currency;
                var currencyToStringMapper = CurrencyToStringMapper.Map(currency);
                string rewardName = slot.GetName() == "loot_box"
                    ? currencyToStringMapper + "_box"
                    : currencyToStringMapper;
                view.ShowSingleReward(reward, rewardName);
            }
        }

        /// <summary>
        /// OnCollect runs only after the feedback animation has emitted and the modal's Hide has
        /// emitted.
        /// </summary>
        private void DoOnCollect() {
            var view = modal.Get();
            view.ShowFeedbackAnimation()
                .SelectMany(_ => view.Hide())
                .Subscribe(_ => OnCollect());
        }

        private readonly LazyInit<LuckySpinRewardModal> modal;
        public Action OnCollect;
    }
}
