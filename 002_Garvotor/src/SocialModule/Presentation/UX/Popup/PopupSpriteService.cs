/*
 * Caches the popup sprites from one Resources folder by sprite name; LoadSprites must run before
 * GetSprite can find anything.
 */
using System.Collections.Generic;
using Functional.Maybe;
using UnityEngine;

namespace SocialModule.Presentation.UX.Popup
{
    /// <summary>
    /// The popups' icon sprites, loaded once from Resources and found by name.
    /// </summary>
    public static class PopupSpriteService
    {
        private const string Resource = "SocialModule/Sprites/Popup";
        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static void LoadSprites()
        {
            foreach (var sprite in Resources.LoadAll<Sprite>(Resource))
            {
                // Among sprites with the same name, the last one loaded wins; loading again keeps
                // the earlier entries.
                sprites[sprite.name] = sprite;
            }
        }

        public static Maybe<Sprite> GetSprite(string name)
        {
            Sprite sprite;
            // Gives Nothing for an unknown name.
            return sprites.TryGetValue(name, out sprite) ? sprite.ToMaybe() : Maybe<Sprite>.Nothing;
        }
    }
}
