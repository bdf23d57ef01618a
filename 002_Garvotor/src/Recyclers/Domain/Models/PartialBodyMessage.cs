using System.Collections.Generic;

namespace Recyclers.Domain.Models
{
    /// <summary>
    /// One run of a message's body: plain text, or a list of emoji ids (lowercase hex code points).
    /// </summary>
    public class PartialBodyMessage
    {
        /// <summary>
        /// An emoji part built by Emoji holds exactly one id, and ValueAsList hands out this same
        /// list.
        /// </summary>
        private readonly List<string> emojis = new List<string>();
        private readonly bool isEmoji;
        private string text;

        private PartialBodyMessage(bool isEmoji, string text)
        {
            this.isEmoji = isEmoji;
            this.text = text;
        }

        public static PartialBodyMessage Text(string text)
        {
            return new PartialBodyMessage(false, text);
        }

        public static PartialBodyMessage Emoji(string emojiId)
        {
            // Emoji parts carry empty text.
            var emoji = new PartialBodyMessage(true, string.Empty);
            emoji.emojis.Add(emojiId);
            return emoji;
        }

        public bool IsText()
        {
            return !isEmoji;
        }

        public bool IsEmoji()
        {
            return isEmoji;
        }

        public string ValueAsText()
        {
            return text;
        }

        public List<string> ValueAsList()
        {
            return emojis;
        }

        /// <summary>
        /// Grows the text run; it has no effect on the emoji list.
        /// </summary>
        public void AppendChar(string character)
        {
            text += character;
        }
    }
}
