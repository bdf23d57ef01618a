/*
 * Loads the clan medal sprite table from a Resources prefab and finds medals by ranking position.
 * LoadSprites must run before GetMedalOf.
 */
using Functional.Maybe;
using UnityEngine;
using Almenix.SpriteLoaders;

namespace Almenix.Presentation.Services
{
    public static class MedalSpriteService
    {
        private static SpriteLoader spriteLoader;
        private const string MedalPrefix = "Medal_";

        public static void LoadSprites()
        {
            spriteLoader = Object.Instantiate(Resources.Load<GameObject>("SpriteLoaders/ClanMedalSprites"))
                .GetComponent<SpriteLoader>();
        }

        /// <summary>
        /// Position 1 looks up "Medal_1". The result is empty when no sprite has that name, so
        /// callers must handle a missing medal.
        /// </summary>
        public static Maybe<Sprite> GetMedalOf(int position)
        {
            return spriteLoader.Get(MedalPrefix + position);
        }
    }
}
