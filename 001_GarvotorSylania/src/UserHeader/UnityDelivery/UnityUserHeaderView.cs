/*
 * The Unity side of the home header. It turns presenter calls into text and active states, and it
 * forwards the settings button as an event. Gold and Elo are written as plain integers, and Show
 * and Hide switch the whole header object.
 */
using System;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Inventory.Core.Presentation;
using Garvotor.Sylania.Inventory.UnityDelivery.Widgets;
using Garvotor.Sylania.UserHeader.Presentation;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.UserHeader.UnityDelivery
{
    /// <summary>
    /// The header over the home screen: the player, gold, Elo, lives and the settings button.
    /// </summary>
    public class UnityUserHeaderView : MonoBehaviour, UserHeaderView
    {
        [SerializeField] private UserProfileWidget userLevelWidget;
        [SerializeField] private Text goldText;
        [SerializeField] private GameObject eloContainer;
        [SerializeField] private Text eloText;
        [SerializeField] private Button settingsButton;
        [SerializeField] private UnityLivesCounterWidget livesCounterWidget;

        /// <summary>
        /// Starts with an empty delegate, so a click with no subscriber does not throw.
        /// </summary>
        public event Action onSettingsButtonClick = delegate { };

        private void Awake()
        {
            // Wired in Awake, so clicks reach the event only after the object has first become
            // active.
            settingsButton.onClick.AddListener(() => onSettingsButtonClick());
        }

        public UserProfileWidget GetUserLevelWidget()
        {
            return userLevelWidget;
        }

        /// <summary>
        /// The lives counter is the inventory module's widget placed in the header.
        /// </summary>
        public LivesCounterWidget GetLivesCounterWidget()
        {
            return livesCounterWidget;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void SetGold(int gold)
        {
            goldText.text = gold.ToString();
        }

        public void SetElo(int elo)
        {
            eloText.text = elo.ToString();
        }

        public void SetEloActive(bool enable)
        {
            // Only the container is toggled, so the Elo text keeps its last value while it is
            // hidden.
            eloContainer.SetActive(enable);
        }
    }
}
