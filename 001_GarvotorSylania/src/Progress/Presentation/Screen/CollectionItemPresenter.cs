/*
 * Fills one scrolling collection entry for a stage. It works out the stage's state (locked, just
 * unlocking or unlocked) and its six-level range, then sets the title, description, level range,
 * six character slots, rewards box and final look on the given view. Show must run first, because
 * it stores the view that the reward and state helpers write to. Tapping a character opens a
 * lazily created modal with that level's details, unless the stage is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Infrastructure;
using Garvotor.Sylania.Progress.UnityDelivery.Modals;
using Garvotor.Sylania.Progress.UnityDelivery.Screen;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using UniRx;
using Utils;

namespace Garvotor.Sylania.Progress.Presentation.Screen
{
    public class CollectionItemPresenter
    {
        /// <summary>
        /// Each stage spans six consecutive levels. This sets both the width of the level range and
        /// the number of character slots filled.
        /// </summary>
        private const int LEVELS_PER_STAGE = 6;
        /// <summary>
        /// Replaced on every Show call, so the presenter drives one item at a time and its helpers
        /// always write to the most recently shown view.
        /// </summary>
        private UnityCollectionItem view;
        private readonly ImageProvider collectionImageProvider;
        private readonly LazyInit<ProgressCharacterModal> characterModal;

        /// <summary>
        /// Leaves both dependencies null.
        /// </summary>
        protected CollectionItemPresenter() { }

        public CollectionItemPresenter(ImageProvider collectionImageProvider,
            LazyInit<ProgressCharacterModal> characterModal)
        {
            this.collectionImageProvider = collectionImageProvider;
            this.characterModal = characterModal;
        }

        public virtual void Show(UnityCollectionItem view, StageConfig stageConfig, bool stageUnlock, bool alreadyShown,
            int currentStageNumber, int currentLevel)
        {
            this.view = view;
            StageStage stageState = GetStageState(stageConfig.number, stageUnlock, currentStageNumber);
            int firstLevel = GetFirstLevelOfStage(stageConfig.number);
            // For example, stage 3 gives firstLevel (3 - 1) * 6 + 1 = 13 and lastLevel 13 + 6 - 1
            // = 18.
            int lastLevel = firstLevel + LEVELS_PER_STAGE - 1;
            view.SetActive();
            view.SetTitle(stageConfig.number);
            view.SetDescription(stageConfig.number);
            view.SetLevels(firstLevel, lastLevel);
            SetCharacters(view, firstLevel, currentLevel, stageState);
            SetRewards(stageConfig.rewards, stageConfig.number, currentStageNumber, stageState);
            ShowWithState(stageState, alreadyShown);
        }

        private void SetCharacters(UnityCollectionItem view, int level, int currentLevel, StageStage state)
        {
            // The level starts at the stage's first level and advances once per slot, so for stage
            // 3 slots 0 to 5 show levels 13 to 18. With the user at level 15, characters 13, 14
            // and 15 are enabled and 16 to 18 are not.
            Enumerable.Range(0, LEVELS_PER_STAGE).ForEach(index =>
            {
                CollectionCharacter character = view.GetCharacter(index);
                bool isEnabled = IsCharacterEnabled(currentLevel, level);
                view.InitCharacter(character);
                view.SetCharacterName(character, level);
                view.SetCharacterEnable(character, isEnabled);
                view.SetCharacterTexture(character, GetTexture(level));
                view.SetCharacterAction(character, GetCharacterAction(level, isEnabled, state));
                level++;
            });
        }

        private IProgressTexture GetTexture(int level)
        {
            return collectionImageProvider.GetSmallTexture(level);
        }

        private bool IsCharacterEnabled(int userLevel, int level)
        {
            return userLevel >= level;
        }

        private void SetRewards(List<RewardItemConfig> rewards, int stageNumber, int currentStage, StageStage state)
        {
            // Only unlocked stages other than the current one hide the box. Locked stages, the
            // stage being unlocked and an unlocked current stage list every reward's type.
            if (isStageUnlocked(state) && stageNumber != currentStage)
            {
                view.HideRewardsBox();
            }
            else
            {
                view.ShowRewardsBox();
                rewards.ForEach(reward => { view.ShowReward(reward.type); });
            }
        }

        private void ShowWithState(StageStage state, bool alreadyShown)
        {
            // The unlock animation plays only the first time the stage being unlocked is shown. A
            // repeat show of it, as reported by alreadyShown, falls through to the plain unlocked
            // look.
            if (isStageLocked(state))
            {
                view.ShowLocked();
            }
            else if (isStageUnlock(state) && !alreadyShown)
            {
                view.ShowUnlock();
            }
            else
            {
                view.ShowUnlocked();
            }
        }

        /// <summary>
        /// Example with current stage 3: when stageUnlock is true, stage 3 is UNLOCK, stage 2 is
        /// UNLOCKED and stage 4 is LOCKED. When stageUnlock is false, stage 3 is UNLOCKED.
        /// </summary>
        private static StageStage GetStageState(int stageNumber, bool stageUnlock, int currentStageNumber)
        {
            if (stageUnlock && stageNumber == currentStageNumber)
            {
                return StageStage.UNLOCK;
            }

            if (stageNumber <= currentStageNumber)
            {
                return StageStage.UNLOCKED;
            }

            return StageStage.LOCKED;
        }

        private static int GetFirstLevelOfStage(int stageNumber)
        {
            return (stageNumber - 1) * LEVELS_PER_STAGE + 1;
        }

        private Action GetCharacterAction(int level, bool isEnabled, StageStage state)
        {
            // Characters in a locked stage get a no-op action, so tapping them does nothing.
            if (isStageLocked(state))
            {
                return () => { };
            }

            // The closure captures this slot's level and enabled flag, so each character opens its
            // own detail.
            return () => { ShowCharacterDetail(level, isEnabled); };
        }

        private void ShowCharacterDetail(int level, bool isActive)
        {
            // The modal is built on first use. Both observables are subscribed with no handlers,
            // so only their side effects matter here.
            var modal = characterModal.Get();
            modal.ShowCharacterDetail(level, isActive).Subscribe();
            modal.WaitToClose().Subscribe();
        }

        private static bool isStageUnlocked(StageStage state)
        {
            return state.Equals(StageStage.UNLOCKED);
        }

        private static bool isStageUnlock(StageStage state)
        {
            return state.Equals(StageStage.UNLOCK);
        }

        private static bool isStageLocked(StageStage state)
        {
            return state.Equals(StageStage.LOCKED);
        }
    }
}
