using System;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Views
{
    /// <summary>
    /// One game in the games screen's lists: the opponent, the score and how long ago it started;
    /// a tap opens it, and a finished game offers a rematch.
    /// </summary>
    public class GameItemView : MonoBehaviour
    {
        [SerializeField] private Text opponentName;
        [SerializeField] private Text score;
        [SerializeField] private Text elapsedTime;
        [SerializeField] private Button openButton;
        [SerializeField] private Button rematchButton;

        public void ShowMyTurn(GameSummary game, DateTime now)
        {
            Show(game, now, false);
        }

        public void ShowOpponentTurn(GameSummary game, DateTime now)
        {
            Show(game, now, false);
        }

        public void ShowPendingApproval(GameSummary game, DateTime now)
        {
            Show(game, now, false);
        }

        public void ShowFinished(GameSummary game, DateTime now)
        {
            Show(game, now, true);
        }

        public void ShowFinishedWithoutRematchButton(GameSummary game, DateTime now)
        {
            Show(game, now, false);
        }

        public void AddClickListener(Action onClick)
        {
            openButton.onClick.AddListener(() => onClick());
        }

        public void AddClickListener(Action onClick, Action onRematch)
        {
            AddClickListener(onClick);
            rematchButton.onClick.AddListener(() => onRematch());
        }

        private void Show(GameSummary game, DateTime now, bool canRematch)
        {
            opponentName.text = game.OpponentDetails.Assigned ? game.OpponentDetails.Profile.DisplayName : string.Empty;
            score.text = game.Score.Mine + " - " + game.Score.Opponent;
            elapsedTime.text = FormatElapsed(now - game.CreationInstant);
            rematchButton.gameObject.SetActive(canRematch);
            gameObject.SetActive(true);
        }

        private static string FormatElapsed(TimeSpan elapsed)
        {
            if (elapsed.TotalDays >= 1)
            {
                return (int) elapsed.TotalDays + "d";
            }

            return elapsed.TotalHours >= 1 ? (int) elapsed.TotalHours + "h" : (int) elapsed.TotalMinutes + "m";
        }
    }
}
