/*
 * Loads bundled level textures from Unity Resources and releases them with Resources.UnloadAsset.
 * The path pads the level to three digits: level 7 with type "Small" gives
 * "Sprites/Collections/Small/Level_007".
 */
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
using UnityEngine;

namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public class LocalLevelResourceLoader : ILevelResourceLoader
    {
        public virtual ProgressTexture Load(int level, string type)
        {
            var path = GetPath(level, type);
            return new ProgressTexture(Resources.Load<Texture>(path));
        }

        public virtual void Unload(IProgressTexture progressTexture)
        {
            Resources.UnloadAsset(progressTexture.Texture);
        }

        private static string GetPath(int level, string type)
        {
            // D3 only pads. A level of 1000 or more keeps all its digits.
            var formattedLevel = string.Format("{0:D3}", level);
            return string.Format("Sprites/Collections/{0}/Level_{1}", type, formattedLevel);
        }
    }
}
