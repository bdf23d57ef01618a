/*
 * Unity popup that shows the reward won. ShowSingleReward and ShowMultipleRewards look up a
 * serialized container by name and store a deferred feedback animation. They then reset every icon
 * and the power-up bar, enable the chosen icon, fill the amount text or the per-currency power-up
 * amounts, and open the popup. If no container matches the name, none of this happens. The collect
 * button and the back action both raise OnCollect; the owner then plays ShowFeedbackAnimation and
 * calls Hide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Utils.Extensions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery {
    public class LuckySpinRewardModal : MonoBehaviour, BackAble {
        [SerializeField] private RewardFeedbackWidget rewardFeedbackWidget;
        [SerializeField] private PowerUpComboContent powerUpComboContent;
        [SerializeField] private TextMeshProUGUI amountText;
        [SerializeField] private PopupDisplayHandler popup;
        [SerializeField] private Button collectButton;
        [SerializeField] private Rewards[] rewards;

        /// <summary>
        /// Null until a Show call finds its container, so ShowFeedbackAnimation returns null before
        /// that.
        /// </summary>
        private IObservable<Unit> feedbackAnimation;

        public event Action OnCollect;

        private void Awake() {
            popup.Setup(gameObject);
            // The event is read at click time; raising it with no subscriber throws
            // NullReferenceException.
            collectButton.onClick.AddListener(() => OnCollect());
            gameObject.SetActive(false);
        }

        protected virtual void Show() {
            popup.Open(string.Empty).Subscribe();
        }

        /// <summary>
        /// Disabling every container and the power-up bar first keeps icons from an earlier reward
        /// from staying visible.
        /// </summary>
        private void SetInitialState() {
            rewards.ForEach(reward => reward.Disable());
            powerUpComboContent.Hide();
        }

        public virtual IObservable<Unit> Hide() {
            return popup.Close("close");
        }

        public IObservable<Unit> ShowFeedbackAnimation() {
            return feedbackAnimation;
        }

        public void OnBack() {
            OnCollect();
        }

        public void ShowSingleReward(Reward reward, string containerName) {
            GetRewardContainer(containerName).Do(rewardContainer => {
                // Defer keeps the widget's animation from starting until the collect flow
                // subscribes to it.
                feedbackAnimation = Observable.Defer(() => rewardFeedbackWidget.ShowSingle(reward));
                SetInitialState();
                ShowReward(rewardContainer);
                SetAmountVisible(true);
                SetAmount(reward.amount);
                Show();
            });
        }

        public void ShowMultipleRewards(List<Reward> rewards, string containerName) {
            GetRewardContainer(containerName).Do(rewardContainer => {
                feedbackAnimation = Observable.Defer(() => rewardFeedbackWidget.ShowMultiple(rewards));
                SetInitialState();
                ShowReward(rewardContainer);
                SetAmountVisible(false);
                SetPowerUpBarAmounts(rewards);
                Show();
            });
        }

        private static void ShowReward(Rewards rewardContainer) {
            rewardContainer.icon.SetActive(true);
        }

        private void SetAmount(int amount) {
            // An amount of 25 shows as "x25".
            amountText.text = "x" + amount;
        }

        private void SetAmountVisible(bool state) {
            amountText.gameObject.SetActive(state);
        }

        private Maybe<Rewards> GetRewardContainer(string rewardName) {
            // The first container whose name matches is used. The Maybe is empty when none
            // matches, and the callers' Do bodies are then skipped.
            return rewards.ToList().FirstMaybe(reward => reward.name == rewardName);
        }

        private void SetPowerUpBarAmounts(List<Reward> powerUpRewards) {
            powerUpRewards.ForEach(reward => {
                var currency = reward.currency;
                // Looks up the text for this reward's currency and writes the bare amount, without
                // the "x" prefix used for a single reward.
                var amountToChange = powerUpComboContent.GetAmounts().Get(currency).Value;
                amountToChange.text = reward.amount.ToString();
            });
            powerUpComboContent.Show();
        }
    }

    [Serializable]
    internal class Rewards {
        [SerializeField] public GameObject icon;
        [SerializeField] public string name;

        public void Disable() {
            icon.SetActive(false);
        }
    }
}
