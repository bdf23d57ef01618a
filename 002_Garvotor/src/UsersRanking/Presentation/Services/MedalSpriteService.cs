/*
 * Creates a sprite loader from the SpriteLoaders/UserMedalSprites resource prefab on the first
 * medal request and keeps it in a static field for later calls.
 */
using Functional.Maybe;
using UnityEngine;
using UsersRanking.SpriteLoaders;

namespace UsersRanking.Presentation.Services
{
    public static class MedalSpriteService
    {
        private static SpriteLoader spriteLoader;
        private const string MedalPrefix = "Medal_";

        private static void LoadSprites()
        {
            spriteLoader = Object.Instantiate(Resources.Load<GameObject>("SpriteLoaders/UserMedalSprites"))
                                 .GetComponent<SpriteLoader>();
        }

        public static Maybe<Sprite> GetMedalOf(int position)
        {
            if (spriteLoader == null)
                LoadSprites();

            // Position 2 looks up "Medal_2".
            return spriteLoader.Get(MedalPrefix + position);
        }
    }
}
