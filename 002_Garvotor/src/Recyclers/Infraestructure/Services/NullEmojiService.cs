/*
 * Null-object emoji service: it reports no emojis, returns no sprites and leaves text unchanged.
 */
using Recyclers.Domain.Services;
using UnityEngine;

namespace Recyclers.Infraestructure.Services
{
    public class NullEmojiService : EmojiService
    {
        public bool HasEmoji(string emojiId)
        {
            return false;
        }

        public Sprite ProvideEmoji(string emojiId)
        {
            return null;
        }

        public string RemoveEmojisOf(string text)
        {
            return text;
        }
    }
}
