/*
 * Stands for one level's pictures but holds no texture itself. Each call passes the level number
 * and the type "Small" or "Big" to the shared LevelImageLoader, which loads on the first request
 * and caches by that pair.
 */
using Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;

namespace Garvotor.Sylania.Progress.Infrastructure
{
    public class LevelImage
    {
        private readonly LevelImageLoader levelImageLoader;

        public LevelImage(int number, LevelImageLoader levelImageLoader)
        {
            this.levelImageLoader = levelImageLoader;
            Number = number;
        }

        public int Number { get; private set; }

        public IProgressTexture SmallTexture()
        {
            return GetTexture("Small");
        }

        public IProgressTexture BigTexture()
        {
            return GetTexture("Big");
        }

        /// <summary>
        /// Both variants are released even if only one was fetched, because the loader skips any
        /// pair it has not loaded.
        /// </summary>
        public void Unload()
        {
            Unload("Small");
            Unload("Big");
        }

        private IProgressTexture GetTexture(string type)
        {
            return levelImageLoader.Get(Number, type);
        }

        private void Unload(string type)
        {
            levelImageLoader.Unload(Number, type);
        }
    }
}
