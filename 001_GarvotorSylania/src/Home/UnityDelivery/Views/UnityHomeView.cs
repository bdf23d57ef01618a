/*
 * A MonoBehaviour implementing HomeView: the presenter drives it through Setup, Show and Hide and
 * reads its widgets through the getters. Setup wires the create-game button so a tap raises
 * OnCreateGame, while DoCreateGameTutorialClick sets a one-shot flag and clicks the button itself,
 * so that same tap raises OnCreateGameDuringTutorial instead. That flag is the only state the view
 * keeps; everything else lives on serialized scene objects switched on and off.
 */
using System;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Missions.Presentation.Widget;
using Garvotor.Sylania.Missions.UnityDelivery.Widget;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Progress;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Quests.UnityDelivery;
using Garvotor.Sylania.UserHeader.UnityDelivery;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Views
{
    /// <summary>
    /// The home screen: the header on top, the new game button, the progress, lucky spin, mission,
    /// quests and piggy bank widgets, and the news feed and events buttons.
    /// </summary>
    public class UnityHomeView : MonoBehaviour, HomeView
    {
        /// <summary>
        /// Assigned in the Unity inspector; an unassigned reference fails only when a method uses
        /// it.
        /// </summary>
        [SerializeField] private Transform headerContainer;
        [SerializeField] private Button createGameButton;
        [SerializeField] private UnityProgressWidget progressWidget;
        [SerializeField] private UnityLuckySpinButtonWidget luckySpinButtonWidget;
        [SerializeField] private UnityMissionWidget missionButtonWidget;
        [SerializeField] private UnityPiggyBankButtonWidget piggyBankButtonWidget;
        [SerializeField] private UnityQuestsWidget questsButtonWidget;
        [SerializeField] private GameObject progressSpotlight;
        [SerializeField] private GameObject bannerSpace;
        [SerializeField] private GameObject newsFeedButton;
        [SerializeField] private GameObject newsFeedBadge;
        [SerializeField] private GameObject eventsButton;

        /// <summary>
        /// Set only by DoCreateGameTutorialClick and cleared by the next CreateGame, so it affects
        /// a single tap.
        /// </summary>
        private bool duringTutorial;

        public event Action OnCreateGame = delegate { };
        public event Action OnCreateGameDuringTutorial = delegate { };

        public void Setup()
        {
            // Removing all listeners first keeps repeated Setup calls from attaching CreateGame
            // twice, which would raise the event twice per tap; it also drops any other listener
            // added at runtime.
            createGameButton.onClick.RemoveAllListeners();
            createGameButton.onClick.AddListener(CreateGame);
        }

        public void SetHeaderWidget(UnityUserHeaderView header)
        {
            // Passing false keeps the header's local position and scale instead of its world
            // position, so it fits the container's layout.
            header.transform.SetParent(headerContainer, false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void DoCreateGameTutorialClick()
        {
            // The flag must be set before Invoke, because Invoke runs CreateGame synchronously and
            // reads it there.
            duringTutorial = true;
            createGameButton.onClick.Invoke();
        }

        public ProgressWidget GetProgressWidget()
        {
            return progressWidget;
        }

        public LuckySpinButtonWidget GetLuckySpinWidgetView()
        {
            return luckySpinButtonWidget;
        }

        public MissionWidget GetMissionButtonWidget()
        {
            return missionButtonWidget;
        }

        public PiggyBankButtonWidget GetPiggyBankButtonWidget()
        {
            return piggyBankButtonWidget;
        }

        public QuestsWidget GetQuestsButtonWidget()
        {
            return questsButtonWidget;
        }

        public Button GetButtonForTutorial()
        {
            return createGameButton;
        }

        public GameObject GetProgressSpotlight()
        {
            return progressSpotlight;
        }

        public void ToggleBannerSpace(bool isActive)
        {
            bannerSpace.SetActive(isActive);
        }

        public void HideNewsFeed()
        {
            newsFeedButton.SetActive(false);
        }

        public void ShowNewsFeed()
        {
            newsFeedButton.SetActive(true);
        }

        public void UpdateNewsFeedButton()
        {
            // The badge follows the button's own active flag: shown while the news feed button is
            // on, hidden once HideNewsFeed has turned it off.
            newsFeedBadge.SetActive(newsFeedButton.activeSelf);
        }

        public void ShowEventsButton()
        {
            eventsButton.SetActive(true);
        }

        public void HideEventsButton()
        {
            eventsButton.SetActive(false);
        }

        private void CreateGame()
        {
            if (duringTutorial)
            {
                // Cleared before raising the event, so the next real tap goes back to
                // OnCreateGame.
                duringTutorial = false;
                OnCreateGameDuringTutorial();
            }
            else
            {
                OnCreateGame();
            }
        }
    }
}
