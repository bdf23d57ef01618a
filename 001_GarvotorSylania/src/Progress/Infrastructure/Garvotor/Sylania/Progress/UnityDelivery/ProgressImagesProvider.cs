/*
 * Serves small and big progress textures by level number. Levels are grouped into stages of six,
 * and at most bufferedStages stages are held. A request maps the level to its stage, reuses the
 * held StageImage or creates one, and gets the LevelImage that fetches textures through the shared
 * LevelImageLoader. Creating a stage beyond the limit drops the held stage farthest from the new
 * one. That stage's textures are freed only when the optional sourceProvider does not report it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Infrastructure.Garvotor.Sylania.Progress.UnityDelivery
{
    public class ProgressImagesProvider : ImageProvider
    {
        private const int LEVELS_PER_STAGE = 6;
        private readonly List<StageImage> stages;
        private readonly int bufferedStages;
        private readonly LevelImageLoader levelImageLoader;
        private ImageProvider sourceProvider;

        protected ProgressImagesProvider()
        {
        }

        public ProgressImagesProvider(int bufferedStages, LevelImageLoader levelImageLoader)
        {
            this.bufferedStages = bufferedStages;
            this.levelImageLoader = levelImageLoader;
            stages = new List<StageImage>();
        }

        public void SetSourceProvider(ImageProvider sourceProvider)
        {
            this.sourceProvider = sourceProvider;
        }

        public IProgressTexture GetSmallTexture(int levelNumber)
        {
            return GetLevel(levelNumber).SmallTexture();
        }

        public IProgressTexture GetBigTexture(int levelNumber)
        {
            return GetLevel(levelNumber).BigTexture();
        }

        /// <summary>
        /// Reports only the stages held right now. So once a stage is evicted here, it no longer
        /// keeps its textures alive in a provider that uses this one as its sourceProvider.
        /// </summary>
        public bool HasStage(int stageNumber)
        {
            return stages.Exists(stage => stageNumber == stage.Number);
        }

        private LevelImage GetLevel(int levelNumber)
        {
            var stageNumber = GetStageNumber(levelNumber);
            var stage = 
                GetStage(stageNumber)
                .OrElse(() => LoadStage(stageNumber));

            return stage.GetLevel(levelNumber);
        }

        private int GetStageNumber(int level)
        {
            var levelsPerStage = LEVELS_PER_STAGE;
            // Integer division groups six levels per stage: levels 1 to 6 give stage 1 and 7 to 12
            // give stage 2. Level 13 gives (12 / 6) + 1 = 3.
            var stageNumber = (level - 1) / levelsPerStage + 1;
            return stageNumber;
        }

        private Maybe<StageImage> GetStage(int levelNumber)
        {
            return stages.FirstMaybe(stage => levelNumber == stage.Number);
        }

        private StageImage LoadStage(int stageNumber)
        {
            var stage = new StageImage(stageNumber, levelImageLoader);
            stages.Add(stage);

            if (stages.Count > bufferedStages)
            {
                Unload(stageNumber);
            }

            return stage;
        }

        private void Unload(int stageNumber)
        {
            var stageToUnload = GetStageToUnload(stageNumber);
            RemoveStage(stageToUnload);
            // Freeing the textures would release them in the LevelImageLoader for every user of
            // that loader. So a stage that sourceProvider still holds is only dropped from this
            // list.
            if(!SourceHasStage(stageToUnload.Number))
            {
                Unload(stageToUnload);
            }
        }

        private bool SourceHasStage(int stageNumber)
        {
            if(sourceProvider == null)
            {
                return false;
            }
            
            return sourceProvider.HasStage(stageNumber);
        }

        private StageImage GetStageToUnload(int stageNumber)
        {
            // OrderByDescending is stable, so among equal distances the stage added first wins.
            // The new stage has distance 0 and sorts behind every other held stage. With a limit
            // of 2 and stages 1 and 2 held, loading stage 5 gives distances 4, 3 and 0, so stage 1
            // goes.
            return stages.OrderByDescending(stage =>
            {
                var distance = Math.Abs(stage.Number - stageNumber);
                return distance;
            }).First();
        }

        private void Unload(StageImage stageToUnload)
        {
            stageToUnload.Unload();
        }

        private void RemoveStage(StageImage stageToUnload)
        {
            stages.Remove(stageToUnload);
        }
    }
}
