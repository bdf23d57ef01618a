/*
 * Loads the emblem sprite table from a Resources prefab and looks up sprites by id. It falls back
 * to the "Shield00" sprite for unknown ids. LoadSprites must run before GetSprite.
 */
using Functional.Maybe;
using UnityEngine;
using Almenix.SpriteLoaders;
using static Functional.Maybe.MaybeReturns;

namespace Almenix.Presentation.Services
{
    public static class EmblemSpriteService
    {
        private static SpriteLoader spriteLoader;

        public static void LoadSprites()
        {
            spriteLoader = Object.Instantiate(Resources.Load<GameObject>("SpriteLoaders/EmblemSprites"))
                .GetComponent<SpriteLoader>();
        }

        public static Sprite GetSprite(string id)
        {
            // The fallback argument is evaluated before OrElse runs, so "Shield00" is looked up on
            // every call, even when id is found.
            return spriteLoader.Get(id).OrElse(spriteLoader.Get("Shield00").Value);
        }
    }
}
