using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.Quests.UnityDelivery
{
    /// <summary>
    /// A quest's reward on its card: the crowns, and the tickets where the reward has them.
    /// </summary>
    public class QuestReward : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI crownsText;
        [SerializeField] private TextMeshProUGUI ticketsText;

        public void Show(string crowns)
        {
            crownsText.text = crowns;
            gameObject.SetActive(true);
        }

        public void Show(string crowns, string tickets)
        {
            ticketsText.text = tickets;
            Show(crowns);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
