/*
 * Root of the in-app debug menu: a toggle button opens a panel whose dropdown switches between the
 * DebugPage components in Pages, and two buttons reset the session or clear the level image cache.
 * Awake wires the buttons and fills the dropdown, and Setup must then supply the project address,
 * the landing navigation and the user-id source before the panel opens, since opening reads them.
 * Each toggle reloads the version text and user id before showing or hiding the panel. Pages close
 * it through their OnClose event, and a session reset logs out when a player id exists, clears
 * stored data and returns to landing.
 */
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Components;
using Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Pages;
using Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shop.Infrastructure.Provider;
using Garvotor.Sylania.StreaksMode.Infrastructure.Provider;
using System;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Functional.Maybe.MaybeSideEffects;
using Functional.Maybe;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView
{
    public class DebugMenu : MonoBehaviour
    {
        [SerializeField]
        Button toggle;

        [SerializeField]
        GameObject Menu;

        [SerializeField]
        Text UserId;

        [SerializeField]
        Text Version;

        [SerializeField]
        Button ResetSessionButton;

        [SerializeField]
        Button ClearCacheButton;

        [SerializeField]
        Dropdown PageSelector;

        [SerializeField]
        DebugPage[] Pages;

        [SerializeField]
        TutorialComponent tutorialComponent;

        /// <summary>
        /// Loaded once in Awake from a Resources text asset; when it is missing, ReloadVersion
        /// shows "Version: N/A".
        /// </summary>
        TextAsset versionNumberAsset;
        string gitlabProjectAddress;
        Action navigateToLanding;
        Func<Maybe<long>> currentUserId;

        private void Awake()
        {
            versionNumberAsset = Resources.Load<TextAsset>("VersionName");
            toggle.onClick.AddListener(TogglePanel);
            PageSelector.onValueChanged.AddListener(OnPageSelected);
            ResetSessionButton.onClick.AddListener(ResetCurrentSession);
            ClearCacheButton.onClick.AddListener(ClearCache);
            // Dropdown options are appended in Pages order, so option index i selects Pages[i].
            foreach (var page in Pages)
            {
                page.OnClose += Close;
                PageSelector.options.Add(new Dropdown.OptionData(page.PageName));
            }

            // Starts closed with only the toggle visible; no page is opened here, so OnOpen first
            // runs from Setup.
            ToggleDebugPanel(false);
            ShowToggle();
        }

        public void Setup(string gitlabProjectAddress, Action navigateToLanding, Func<Maybe<long>> currentUserId)
        {
            this.gitlabProjectAddress = gitlabProjectAddress;
            this.navigateToLanding = navigateToLanding;
            this.currentUserId = currentUserId;

            // The A/B page gets the user-id source before OnPageSelected below calls its OnOpen,
            // which invokes it; true includes inactive children, since unselected pages are
            // hidden.
            GetComponentInChildren<AbTestingPage>(true).Setup(currentUserId);
            PageSelector.RefreshShownValue();
            OnPageSelected(PageSelector.value);
        }

        public void SetupTutorialOptions(Action onKillTutorialCallback)
        {
            tutorialComponent.OnKillTutorial = onKillTutorialCallback;
        }

        private void ShowToggle()
        {
            toggle.gameObject.SetActive(true);
        }

        public void TogglePanel()
        {
            // Version and user id are refreshed before the flip, on closing as well as on opening.
            ReloadVersion();
            ReloadUserId();
            ToggleDebugPanel(!Menu.activeSelf);
        }

        private void ReloadUserId()
        {
            // Shows "UserId: " plus the id when one is present, and empty text when no user is
            // logged in.
            currentUserId.Invoke().Do(id =>
            {
                UserId.text = "UserId: " + id;
            })
                .DoWhenAbsent(() =>
                {
                    UserId.text = string.Empty;
                });
        }

        private void ReloadVersion()
        {
            if (versionNumberAsset == null)
            {
                Version.text = "Version: N/A";
                return;
            }
            // Example: "1.234-abc" splits on dots into "1" and "234-abc", and the part before the
            // first dash, "234", is taken as the pipeline number; the text needs at least one dot.
            var versionWholeString = versionNumberAsset.text;
            var versionParts = versionWholeString.Split('.');
            var possiblePipelineNumber = versionParts[1];
            var currentPipelineNumberIfAny = possiblePipelineNumber.Split('-')[0];

            Version.text = "Version: " + versionWholeString;

            // Builds a prefilled new-issue address on the project address, with the title and
            // description URL-escaped.
            var issueUrl =
                $"{gitlabProjectAddress}/issues/new?issue[title]={WWW.EscapeURL(GetIssueTitle())}&issue[description]={WWW.EscapeURL(GetIssueDescription(currentPipelineNumberIfAny))}";
        }

        private void ToggleDebugPanel(bool toggle)
        {
            Menu.SetActive(toggle);
            // The selected page is refreshed on every opening, not on closing.
            if (toggle) OnPageSelected(PageSelector.value);
        }

        void OnPageSelected(int pageIndex)
        {
            // Only pageIndex stays active, but OnOpen runs on every page, hidden ones included.
            for (int i = 0; i < Pages.Length; i++)
            {
                Pages[i].gameObject.SetActive(i == pageIndex);
                Pages[i].OnOpen();
            }
        }
        
        private void ResetCurrentSession()
        {
            // Logout success and error both end in CleanData, so the reset finishes either way;
            // with no player id it cleans straight away.
            InfrastructureFactory.PlayerDetails().GetId().Do(id =>
            {
                InfrastructureFactory
                        .AuthenticationGateway()
                        .LogOut(InfrastructureFactory.PushNotifications().GetRegistrationData())
                        .Subscribe(_ => CleanData(), _ => CleanData());

            }
    ).DoWhenAbsent(() => CleanData());
        }

        private void CleanData()
        {
            InfrastructureFactory.PlayerDetails().Reset();
            StreaksModeServiceProvider.ProvideRulesService().Reset();
            InfrastructureFactory.BattleRulesRepository().Reset();
            ShopConfigurationProvider.ProvidePromoOfferDetails().Reset();
            // The panel closes and landing is shown only after all four stores are reset.
            Close();
            navigateToLanding();
        }
        private void ClearCache()
        {
            // Deletes the whole cache tree, then recreates empty Small and Big subfolders so later
            // cache writes find them.
            string cachePath = RemoteLevelResourceLoader.CacheBaseDirectoryName;
            if (Directory.Exists(cachePath))
            {
                Directory.Delete(cachePath, true);
            }
            Directory.CreateDirectory(RemoteLevelResourceLoader.CacheBaseDirectoryName + "/Small");
            Directory.CreateDirectory(RemoteLevelResourceLoader.CacheBaseDirectoryName + "/Big");
        }


        private void Close()
        {
            ToggleDebugPanel(false);
        }

        private string GetIssueTitle()
        {
            return string.Empty;
        }

        private string GetIssueDescription(string pipelineNumber)
        {
            // Pipeline link is the project address, "/pipelines/" and the number parsed in
            // ReloadVersion.
            var pipelineUrl = $@"{gitlabProjectAddress}/pipelines/{pipelineNumber}";

            // One "- key: value" line per fact about the app, build and device, then a label line
            // and a separator line.
            string description = "- Application: "
                + Application.identifier
                + "\n- Version: " + Application.version
                + " (Unity: " + Application.unityVersion + ")"
                + "\n- Build pipeline: " + pipelineUrl
                + "\n- OS: " + SystemInfo.operatingSystem
                + "\n- Device: " + SystemInfo.deviceModel
                + "\n/label ~InAppReport"
                + "\n--------------------------\n\n";

            return description;
        }
    }
}
