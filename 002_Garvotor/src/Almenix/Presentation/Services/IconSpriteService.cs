using Functional.Maybe;
using UnityEngine;
using Almenix.SpriteLoaders;

namespace Almenix.Presentation.Services
{
    /// <summary>
    /// The icons of the clan member context menu, found by id. LoadSprites must run first.
    /// </summary>
    public static class IconSpriteService
    {
        private static SpriteLoader spriteLoader;

        public static void LoadSprites()
        {
            spriteLoader = Object.Instantiate(Resources.Load<GameObject>("SpriteLoaders/IconSprites"))
                .GetComponent<SpriteLoader>();
        }

        public static Maybe<Sprite> GetSprite(string id)
        {
            return spriteLoader.Get(id);
        }
    }
}
