/*
 * Ranking screen with a players tab and a teams tab, each pairing a button, a highlight and a
 * content container. Show activates the view, destroys old content in both containers and hides
 * every tab, so nothing is visible until a tab is selected. RefreshContent then fills the
 * containers through the social module. Selecting a tab hides all tabs and reveals the chosen one.
 * Hide forgets the current tab.
 */
using System;
using System.Collections.Generic;
using Garvotor.Platform.SocialModule;
using UnityEngine;
using UnityEngine.UI;


namespace Garvotor.Sylania.Social.UnityDelivery.Views
{
    public class RankingView : MonoBehaviour
    {
        [SerializeField] Tab usersTab = null;
        [SerializeField] Tab teamsTab = null;
        private CanvasGroup canvasGroup;
        private List<Tab> tabs;
        private Tab currentTab;
        private SocialModulePopupContainer socialModulePopUpContainer;

        private void Awake()
        {
            usersTab.button.onClick.AddListener(SelectPlayersTab);
            teamsTab.button.onClick.AddListener(SelectTeamsTab);

            // UnselectTabs walks this list, so a new tab must be added here as well as wired to a
            // button.
            tabs = new List<Tab> {usersTab, teamsTab};
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            
            ClearContent(usersTab);
            ClearContent(teamsTab);
            
            UnselectTabs();
        }

        public virtual void RefreshContent()
        {
            // Both casts require the tab containers to be RectTransforms; any other Transform
            // throws InvalidCastException.
            SocialModule.Presentation.SocialModule.ShowPlayerRanking((RectTransform) usersTab.container);
            SocialModule.Presentation.SocialModule.ShowClanRanking((RectTransform) teamsTab.container);
        }

        public virtual void SelectPlayersTab()
        {
            SelectTab(usersTab);
        }

        public virtual void SelectTeamsTab()
        {
            SelectTab(teamsTab);
        }
        
        
        private void UnselectTabs()
        {
            tabs.ForEach(UnselectTab);
        }

        private static void UnselectTab(Tab tab)
        {
            tab.container.gameObject.SetActive(false);
            tab.highlight.SetActive(false);
        }

        private void SelectTab(Tab tab)
        {
            // Reselecting the open tab changes nothing, so its highlight and container stay as
            // they are.
            if (tab == currentTab)
            {
                return;
            }
            
            currentTab = tab;
            
            UnselectTabs();

            tab.highlight.SetActive(true);
            tab.container.gameObject.SetActive(true);
        }

        private void ClearContent(Tab tab)
        {
            foreach (Transform child in tab.container.transform)
            {
                // Destroy takes effect at the end of the frame, so removing children while
                // iterating the transform does not disturb the loop.
                Destroy(child.gameObject);
            }
        }

        public virtual void Hide()
        {
            // Cleared so that after the view is shown again, the first selection of the previous
            // tab is not skipped as a repeat.
            currentTab = null;
            gameObject.SetActive(false);
        }

        public void Setup(SocialModulePopupContainer socialModulePopUpContainer)
        {
            this.socialModulePopUpContainer = socialModulePopUpContainer;
        }
    }

    /// <summary>
    /// Serializable, so Unity shows each tab's three references in the inspector.
    /// </summary>
    [Serializable]
    class Tab
    {
        [SerializeField] public Button button;
        [SerializeField] public GameObject highlight;
        [SerializeField] public Transform container;
    }
}
