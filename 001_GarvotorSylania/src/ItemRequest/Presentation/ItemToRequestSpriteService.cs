/*
 * Finds item-request sprites by name in a SpriteLoader asset loaded from Resources. The sprite
 * array is cached in a static field shared by all instances. The constructor loads it eagerly, and
 * GetSprite reloads it only while the cache is still null.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.SpriteLoaders;
using ItemRequests.Presentation.Services;
using UnityEngine;

namespace Garvotor.Sylania.ItemRequest.Presentation
{
    public class ItemToRequestSpriteService : ItemRequestSpriteService
    {
        private const string Path = "ItemRequestSprites";

        private static IEnumerable<Sprite> sprites;

        public ItemToRequestSpriteService()
        {
            LoadSpriteLoader();
        }

        Sprite ItemRequestSpriteService.GetSprite(string id)
        {
            // Linear scan by exact, case-sensitive name; returns null when no sprite matches, and
            // a null id throws as soon as any sprite is compared.
            return GetSpriteLoader().FirstOrDefault(sprite => id.Equals(sprite.name));
        }

        private static IEnumerable<Sprite> GetSpriteLoader()
        {
            return sprites ?? LoadSpriteLoader();
        }

        private static IEnumerable<Sprite> LoadSpriteLoader()
        {
            Sprite[] sprites = Resources.Load<SpriteLoader>(Path).Sprites;
            ItemToRequestSpriteService.sprites = sprites;
            return sprites;
        }
    }
}
