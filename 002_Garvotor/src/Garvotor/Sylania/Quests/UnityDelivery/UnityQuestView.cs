/*
 * Renders one quest row, showing its description, its reward, its progress toward the goal, and
 * which action button applies. Show returns the merged clicks of both buttons, mapped to GO or
 * COLLECT, for the quest presenter to react to.
 */
using System;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Presentation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Garvotor.Sylania.Quests.UnityDelivery
{
    public class UnityQuestView : MonoBehaviour, QuestView
    {
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private QuestReward reward;
        [SerializeField] private QuestReward rewardWithTickets;
        [SerializeField] private ProgressContainer progressContainer;
        [SerializeField] private Button goButton;
        [SerializeField] private Button collectButton;

        public IObservable<QuestAction> Show(Quest quest, string aDescription)
        {
            description.text = aDescription;
            SetReward(quest);
            progressContainer.SetProgress(quest.Progress, quest.Goal);
            progressContainer.Show();
            gameObject.SetActive(true);
            // Go appears only for a quest that has a target and is not yet completed, while
            // Collect appears only once the quest is completed. At most one of the two is ever
            // active, and neither is for an uncompleted quest without a target.
            goButton.gameObject.SetActive(quest.Target != QuestTarget.NO_TARGET && !quest.IsCompleted());
            collectButton.gameObject.SetActive(quest.IsCompleted());

            // The merged observable emits for every later click of either button, each time it is
            // subscribed.
            return Observable.Merge(goButton.OnClickAsObservable().Select(_ => QuestAction.GO),
                collectButton.OnClickAsObservable().Select(_ => QuestAction.COLLECT));
        }

        private void SetReward(Quest quest)
        {
            var tickets = quest.Reward.GetAmount(RewardType.Ticket);
            var crowns = quest.Reward.GetAmount(RewardType.Crown);
            // For example, 2 tickets and 50 crowns show "x50" and "x2" on the ticket layout, while
            // 0 tickets show "x50" alone. The other layout is hidden in either case.
            if (tickets > 0)
            {
                rewardWithTickets.Show($"x{crowns}", $"x{tickets}");
                reward.Hide();
            }
            else
            {
                reward.Show($"x{crowns}");
                rewardWithTickets.Hide();
            }
        }
    }
}
