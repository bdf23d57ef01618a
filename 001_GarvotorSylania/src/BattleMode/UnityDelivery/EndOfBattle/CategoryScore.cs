using Garvotor.Sylania.Shared.Core.Domain;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle
{
    /// <summary>
    /// Both teams' scores in one category of the end of battle modal; Key names the category.
    /// </summary>
    public class CategoryScore : MonoBehaviour
    {
        [SerializeField] private Category key;
        [SerializeField] private TextMeshProUGUI playerScore;
        [SerializeField] private TextMeshProUGUI opponentScore;

        public Category Key
        {
            get { return key; }
        }

        public void SetScore(int playerTeamScore, int opponentTeamScore)
        {
            playerScore.text = playerTeamScore.ToString();
            opponentScore.text = opponentTeamScore.ToString();
        }
    }
}
