/*
 * Declares emoji lookups by id: checking whether an emoji exists, getting its sprite, and
 * stripping emojis from text.
 */
using UnityEngine;
namespace Recyclers.Domain.Services
{
    public interface EmojiService
    {
        bool HasEmoji(string emojiId);
        Sprite ProvideEmoji(string emojiId);
        string RemoveEmojisOf(string text);
    }
}
