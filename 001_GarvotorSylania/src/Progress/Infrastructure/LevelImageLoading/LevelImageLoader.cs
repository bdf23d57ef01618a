/*
 * Caches level textures by type and level number. For each level, the configuration decides
 * whether the local or the remote loader supplies it. Get loads on the first request and returns
 * the cached object afterwards. Unload releases a cached texture and forgets it, so a later Get
 * loads it again.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Progress.UnityDelivery.Widget;

namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public class LevelImageLoader
    {
        private readonly LocalLevelResourceLoader localLoader;
        private readonly RemoteLevelResourceLoader remoteLoader;
        private readonly ILevelImageLoaderConfiguration configuration;
        /// <summary>
        /// Keys take the form "type-level", for example "Big-7"; see GetKey.
        /// </summary>
        private readonly Dictionary<string, IProgressTexture> texturesLoaded;

        protected LevelImageLoader()
        {
        }

        public LevelImageLoader(
            LocalLevelResourceLoader localLoader,
            RemoteLevelResourceLoader remoteLoader,
            ILevelImageLoaderConfiguration configuration)
        {
            this.localLoader = localLoader;
            this.remoteLoader = remoteLoader;
            this.configuration = configuration;
            texturesLoaded = new Dictionary<string, IProgressTexture>();
        }

        public virtual void Load(int number, string type)
        {
            IProgressTexture progressTexture;
            if(isInLocalResources(number))
            {
                progressTexture = localLoader.Load(number, type);
            }
            else
            {
                progressTexture = remoteLoader.Load(number, type);
            }
            
            // Dictionary.Add throws on a duplicate key. So Load must only run for a pair that is
            // not loaded yet, which is what Get checks first.
            texturesLoaded.Add(GetKey(number, type), progressTexture);
        }

        public virtual bool IsLoaded(int level, string type)
        {
            var key = GetKey(level, type);
            return texturesLoaded.ContainsKey(key);
        }

        private static string GetKey(int level, string type)
        {
            return string.Format("{0}-{1}", type, level);
        }

        public virtual void Unload(int number, string type)
        {
            if(IsLoaded(number, type))
            {
                var key = GetKey(number, type);
                if(isInLocalResources(number))
                {
                    // Only textures that came from local resources go back through
                    // Resources.UnloadAsset; remote ones are only freed below. The configuration
                    // is asked again here, so it must give the same answer it gave at load time.
                    localLoader.Unload(texturesLoaded[key]);    
                }

                texturesLoaded[key].FreeImage();
                texturesLoaded.Remove(key);
            }
        }

        public virtual IProgressTexture Get(int level, string type)
        {
            if(!IsLoaded(level, type))
            {
                Load(level, type);
            }

            return texturesLoaded[GetKey(level, type)];
        }

        private bool isInLocalResources(int number)
        {
            return configuration.IsInLocalResources(number);
        }
    }
}
