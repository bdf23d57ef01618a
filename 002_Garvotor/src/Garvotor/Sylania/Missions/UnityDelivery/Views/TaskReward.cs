/*
 * Shows or hides a task reward label, writing its text on each Show.
 */
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public class TaskReward : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI amountText;

        public void Show(string rewardText)
        {
            gameObject.SetActive(true);
            amountText.text = rewardText;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
