/*
 * Serves emoji sprites by name and strips astral-plane characters from text. Create returns one
 * shared instance: on first call it instantiates a prefab loaded from Resources and caches the
 * component in a static field, and Awake keeps that object alive across scene loads. HasEmoji and
 * ProvideEmoji load the sprites lazily on first use, taking the Texture's name as the Resources
 * path. The sprite dictionary is static, so every instance shares it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Recyclers.Domain.Services;

namespace Recyclers.Infraestructure.Services
{
    public class EmojisLoaderService : MonoBehaviour, EmojiService
    {
        public Texture2D Texture;

        private static EmojiService emojisService = null;
        private static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// \p{Cs} matches UTF-16 surrogate code units. Removing them deletes every character
        /// outside the Basic Multilingual Plane, which is where most emoji are encoded.
        /// </summary>
        private static readonly Regex RemoveEmojis = new Regex(@"\p{Cs}");

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public bool HasEmoji(string emojiId)
        {
            CheckIfIsLoaded();
            return sprites.ContainsKey(emojiId);
        }
        
        public Sprite ProvideEmoji(string emojiId)
        {
            CheckIfIsLoaded();
            return sprites.ContainsKey(emojiId) ? sprites[emojiId] : null;
        }

        public string RemoveEmojisOf(string text)
        {
            return RemoveEmojis.Replace(text, string.Empty);
        }

        private void CheckIfIsLoaded()
        {
            // The load is retried on every call while the dictionary is empty, for example when
            // the path holds no sprites. Two sprites with the same name make ToDictionary throw.
            if (sprites.Count.Equals(0))
            {
                sprites = Resources.LoadAll<Sprite>(Texture.name).ToDictionary(x => x.name, x => x);
            }
        }

        public static EmojiService Create(string emojisLoaderPrefabPath)
        {
            return emojisService ?? (emojisService = Instantiate(emojisLoaderPrefabPath));
        }

        private static EmojiService Instantiate(string emojisLoaderPrefabPath)
        {
            // The prefab must carry an EmojisLoaderService component for the returned service to
            // be usable.
            var gameObject = Instantiate(Resources.Load<GameObject>(emojisLoaderPrefabPath));
            emojisService = gameObject.GetComponent<EmojisLoaderService>();
            return emojisService;
        }
    }
}
