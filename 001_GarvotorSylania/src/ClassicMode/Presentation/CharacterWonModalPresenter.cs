/*
 * Fills in a character-won modal when the view reports it opened with a category, then shows one
 * of three follow-up boxes. The continue box wins when the crown limit policy reports Blocked. The
 * duplicate-crowns box needs both the win-character video reward feature and a loaded rewarded
 * video for the "classic-duplicate-reward" placement. Otherwise the plain won-crowns box is shown.
 * The watch-video handler plays that video, adds a board-video reward once the video rewards, and
 * calls the view's reward callback when the reward observable emits. A cancelled video goes
 * straight to the view's cancel callback.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.VideoReward.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public class CharacterWonModalPresenter
    {
        private readonly ICharacterWonModal view;
        private readonly RewardedVideoService rewardedVideoService;
        private readonly CrownLimitPolicy crownLimitPolicy;
        /// <summary>
        /// Only method references are kept from the feature checker and the AddReward action, so
        /// those objects are used just through these delegates.
        /// </summary>
        private readonly Func<bool> videoRewardAvailable;
        private readonly Func<RewardReferral, IObservable<Unit>> addVideoReward;

        protected CharacterWonModalPresenter() { }

        public CharacterWonModalPresenter(ICharacterWonModal view,
                                          RewardedVideoService rewardedVideoService,
                                          CrownLimitPolicy crownLimitPolicy,
                                          ClassicModeFeatureChecker featureChecker,
                                          AddReward addReward,
                                          SoundPlayer soundPlayer)
        {
            this.view = view;
            this.rewardedVideoService = rewardedVideoService;
            this.crownLimitPolicy = crownLimitPolicy;
            videoRewardAvailable = featureChecker.IsWinCharacterVideoRewardEnabled;
            addVideoReward = addReward.Execute;
            view.Setup(soundPlayer);
            // WatchVideoReward runs once here, and the handler it returns is what the view's event
            // holds.
            view.OnWatchVideo += WatchVideoReward();
            view.OnViewOpened += Present;
        }

        private void Present(Category category)
        {
            view.SetScreenTitle(category);
            view.SetCharacterName(category);
            view.SetBorderColor(category);
            view.ShowCharacter(category);
            view.PlaySound();
            // Blocked is checked first, so a loaded video never brings up the duplicate offer
            // while the crown limit blocks.
            if (crownLimitPolicy.GetStatus() == Status.Blocked)
            {
                view.ShowContinueBox();
            }
            else if (videoRewardAvailable() && HasVideoLoaded())
            {
              view.ShowDuplicateCrownsBox();
            }
            else
            {
                view.ShowWonCrownsBox();
            }
        }

        private bool HasVideoLoaded()
        {
            return rewardedVideoService.IsAvailable("classic-duplicate-reward");
        }

        private Action<Action, Action> WatchVideoReward()
        {
            return (onReward, onCancel)
                =>
                rewardedVideoService.Show("classic-duplicate-reward",
                                          () =>
                                          {
                                              // onReward waits for the reward observable to emit,
                                              // not just for the video to finish.
                                              addVideoReward(RewardReferral.ClassicModeBoardVideo).Subscribe(_ => onReward());
                                          },
                                          onCancel
                                        );
        }
    }
}
