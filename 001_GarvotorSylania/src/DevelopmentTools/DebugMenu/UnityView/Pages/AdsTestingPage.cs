/*
 * Debug page for rewarded video ads: the tester picks one of three fixed placement names, requests
 * a video, then shows it, and a label reports the request, the reward or the cancel. The service
 * is created anew each time OnOpen runs, so Request and Show need OnOpen to have run at least
 * once.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.Ads.Infrastructure.Factories;
using Garvotor.Sylania.Ads.Infrastructure;
using Garvotor.Sylania.Shared.Core.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Pages
{
    public class AdsTestingPage : DebugPage
    {
        private string pageName;

        private RewardedVideoService rewardedVideoService;
      
        [SerializeField]
        Button requestButton;
        [SerializeField]
        Text result;
        [SerializeField]
        Button viewButton;
        [SerializeField]
        Dropdown placements;
        public override string PageName => "Ads testing";

        public override void OnOpen()
        {
            // A fresh service on every OnOpen; any earlier instance is replaced.
            rewardedVideoService = AdsFactory.CreateRewardedVideoService(InfrastructureFactory.Metrics(), null);
        }

        private void Awake()
        {
            requestButton.onClick.AddListener(VideoRequested);
            viewButton.onClick.AddListener(ShowVideoRequested);
            
            PopulatePlacements();
        }

        private void VideoRequested()
        {
            rewardedVideoService.Request(GetSelectedPlacement());
            result.text = "Video Requested...";
        }

        private void ShowVideoRequested()
        {
            // The result label changes only through these two callbacks.
            rewardedVideoService.Show(GetSelectedPlacement(), OnRewarded, OnCancel);
        }

        private void OnCancel()
        {
            result.text = "Video Cancelled";
        }
        private void OnRewarded()
        {
            result.text = "Reward granted";
        }

        private string GetSelectedPlacement()
        {
            // The placement is the selected option's text, e.g. value 1 gives
            // "out-of-lives-reward".
            return placements.options[placements.value].text;
        }

        private void PopulatePlacements()
        {
            placements.ClearOptions();
            Dropdown.OptionData duplicateRewardOption = new Dropdown.OptionData("classic-duplicate-reward");
            Dropdown.OptionData outOfLivesReward = new Dropdown.OptionData("out-of-lives-reward");
            Dropdown.OptionData rewardRoulette = new Dropdown.OptionData("reward-roulette");
            placements.options.Add(duplicateRewardOption);
            placements.options.Add(outOfLivesReward);
            placements.options.Add(rewardRoulette);
        }
    }
}
