/*
 * Unity view for the battle lobby. It forwards play requests through OnPlayButtonClick, switches
 * the play button's interactability, and shows or hides the player's Elo rating. It also hands out
 * its minishop widget and the raw play button to callers.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.UnityDelivery;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.Widget
{
    public class UnityLobbyWidget : MonoBehaviour, BattleLobbyWidget
    {
        [SerializeField] private Button playButton;
        [SerializeField] private TextMeshProUGUI RatingEloScore;
        [SerializeField] private GameObject RatingEloContainer;
        [SerializeField] private UnityMinishopWidget minishop;

        /// <summary>
        /// The event starts with an empty handler, so raising it never meets a null delegate. The
        /// flag is false for a real button press and true for a tutorial-driven click.
        /// </summary>
        public event Action<bool> OnPlayButtonClick = a => { };

        private void Awake()
        {
            playButton.onClick.AddListener(() => OnPlayButtonClick(false));
        }

        public void DisableButton()
        {
            playButton.interactable = false;
        }

        public void EnableButton()
        {
            playButton.interactable = true;
        }

        public MinishopWidget GetMinishopWidget()
        {
            return minishop;
        }

        public void ShowPlayerRatingElo(int score)
        {
            // The container is shown before the score is written. DisablePlayerRatingElo only
            // hides it and leaves the last score text in place.
            RatingEloContainer.gameObject.SetActive(true);
            RatingEloScore.text = score.ToString();
        }

        public void DisablePlayerRatingElo()
        {
            RatingEloContainer.gameObject.SetActive(false);
        }

        public Button GetPlayButton()
        {
            return playButton;
        }

        public void DoPlayTutorialClick()
        {
            OnPlayButtonClick(true);
        }
    }
}
