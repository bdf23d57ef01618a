/*
 * Writes the four player names and the two team scores of a finished battle into its text fields.
 * Only the player is required; a missing partner or opponent shows as an empty name.
 */
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using TMPro;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.EndOfBattle
{
    /// <summary>
    /// The two teams of a finished battle: their players' names and the teams' scores.
    /// </summary>
    public class EndOfBattleTeamsWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI playerName;
        [SerializeField] private TextMeshProUGUI partnerName;
        [SerializeField] private TextMeshProUGUI firstOpponentName;
        [SerializeField] private TextMeshProUGUI secondOpponentName;
        [SerializeField] private TextMeshProUGUI playerScore;
        [SerializeField] private TextMeshProUGUI opponentScore;

        public void FillPlayersDetails(UserProfile player, Maybe<UserProfile> partner,
            Maybe<UserProfile> firstOpponent, Maybe<UserProfile> secondOpponent)
        {
            playerName.text = player.DisplayName;
            partnerName.text = NameOf(partner);
            firstOpponentName.text = NameOf(firstOpponent);
            secondOpponentName.text = NameOf(secondOpponent);
        }

        /// <summary>
        /// Scores arrive already formatted and are shown exactly as given.
        /// </summary>
        public void SetScore(string playerTeamScore, string opponentTeamScore)
        {
            playerScore.text = playerTeamScore;
            opponentScore.text = opponentTeamScore;
        }

        private static string NameOf(Maybe<UserProfile> profile)
        {
            // An absent profile yields string.Empty, so its field is blanked rather than left with
            // older text.
            return profile.SelectOrElse(p => p.DisplayName, () => string.Empty);
        }
    }
}
