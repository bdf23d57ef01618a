/*
 * Fills the lucky-spin reward feedback slots with amounts and currency images, then fires an
 * animator trigger. It returns an observable that waits for that animation to finish. Each image
 * name comes from passing the reward's currency through CurrencyToStringMapper.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Utils;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.LuckySpin.UnityDelivery
{
    [System.Serializable]
    internal class RewardFeedbackWidget
    {
        [SerializeField] Animator animator;
        [SerializeField] List<RewardFeedbackWidgetItem> items;
        
        /// <summary>
        /// Uses only the first slot, so items must hold at least one entry; LINQ First throws on an
        /// empty list.
        /// </summary>
        public IObservable<Unit> ShowSingle(Reward reward)
        {
            RewardFeedbackWidgetItem rewardFeedbackWidgetItem = items.First();
            rewardFeedbackWidgetItem.SetAmount(reward.amount);
            rewardFeedbackWidgetItem.SetImage(CurrencyToStringMapper.Map(reward.currency));
            
            return animator.SetTriggerAndWaitCompletion("single");
        }

        /// <summary>
        /// Pairs slots and rewards by position: rewards needs at least as many entries as items,
        /// and any extra rewards are not shown.
        /// </summary>
        public IObservable<Unit> ShowMultiple(List<Reward> rewards)
        {
            int index = 0;
            items.ForEach(item =>
            {
                Reward reward = rewards[index++];
                item.SetAmount(reward.amount);
                item.SetImage(CurrencyToStringMapper.Map(reward.currency));
            });
            
            return animator.SetTriggerAndWaitCompletion("multiple");
        }
    }
}
