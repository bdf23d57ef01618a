using Functional.Maybe;
using Quadevel.SpriteLoaders;
using UnityEngine;

namespace Quadevel.Presentation.Services
{
    /// <summary>
    /// The chat's menu icons, found by name in the sprites of the "QuadevelIcons" resource.
    /// </summary>
    public static class IconSpriteService
    {
        private const string Resource = "QuadevelIcons";

        public static Maybe<Sprite> GetSprite(string id)
        {
            var loader = Resources.Load<SpriteLoader>(Resource);
            return loader == null || loader.Sprites == null ? Maybe<Sprite>.Nothing : loader.Get(id);
        }
    }
}
