using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle
{
    /// <summary>
    /// One reward line of the end of battle modal (crowns won, rating change).
    /// </summary>
    public class EndOfBattleRewardsWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI amount;

        public void Set(int value)
        {
            amount.text = value.ToString();
        }
    }
}
