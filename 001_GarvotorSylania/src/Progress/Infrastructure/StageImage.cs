/*
 * Holds the LevelImage objects of one stage, creating each on its first GetLevel and returning the
 * same object afterwards. It does not check that a requested level falls inside this stage;
 * ProgressImagesProvider picks the stage from the level number. Unload releases the textures of
 * every created level through the shared loader but keeps the list, so later requests load the
 * textures again on demand.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading;
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Infrastructure
{
    public class StageImage
    {
        private readonly LevelImageLoader levelResourceLoader;
        private readonly List<LevelImage> levels;

        public StageImage(int number, LevelImageLoader levelResourceLoader)
        {
            this.levelResourceLoader = levelResourceLoader;

            levels = new List<LevelImage>();
            Number = number;
        }

        public int Number { get; private set; }

        public LevelImage GetLevel(int levelNumber)
        {
            var level =
                levels.FirstMaybe(loadedLevel => levelNumber == loadedLevel.Number)
                .OrElse(() => LoadLevel(levelNumber));
            
            return level;
        }

        private LevelImage LoadLevel(int levelNumber)
        {
            var level = new LevelImage(levelNumber, levelResourceLoader);
            levels.Add(level);
            return level;
        }

        public void Unload()
        {
            levels.ForEach(level => level.Unload());
        }
    }
}
