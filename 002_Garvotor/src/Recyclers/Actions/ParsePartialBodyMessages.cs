/*
 * Splits a message body into alternating text and emoji segments by walking its Unicode code
 * points. Code points that the emoji service knows, written as lowercase hex, are grouped into
 * emoji segments, and all other characters are grouped into text segments. SetEmojiService must be
 * called before Execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Recyclers.Domain.Models;
using Recyclers.Domain.Services;

namespace Recyclers.Actions
{
    public class ParsePartialBodyMessages
    {
        private Recyclers.Domain.Services.EmojiService emojiService;
        
        private static readonly Regex RemoveEmojis = new Regex("\\p{Cs}");
        private const int VariationSelector16 = 65039;

        public ParsePartialBodyMessages()
        {
        }
        
        public void SetEmojiService(EmojiService emojiService)
        {
            this.emojiService = emojiService;
        }

        public List<PartialBodyMessage> Execute(string text)
        {
            var result = new List<PartialBodyMessage>();
            
            foreach (var unicodeCode in GetUnicodeCodePoints(text))
            {
                // U+FE0F is skipped, so it neither splits nor joins segments.
                if (unicodeCode.Equals(VariationSelector16))
                {
                    continue;
                }
                
                var lastWord = result.LastOrDefault();
                // For example, code point 0x1F600 becomes "1f600", which is the key the emoji
                // service is asked about.
                var hexValue = unicodeCode.ToString("X").ToLower();
                        
                if (emojiService.HasEmoji(hexValue))
                {
                    // Consecutive emoji share one segment's list; a new emoji segment starts only
                    // at the beginning or after text.
                    if (lastWord == null || lastWord.IsText())
                    {                    
                        result.Add(PartialBodyMessage.Emoji(hexValue));
                    }
                    else
                    {
                        lastWord.ValueAsList().Add(hexValue);
                    }
                }
                else
                {
                    var character = unicodeCode <= 0xFFFF ? ((char)unicodeCode).ToString() : char.ConvertFromUtf32(unicodeCode);
                    
                    // \p{Cs} matches single UTF-16 surrogates, so this drops any unpaired
                    // surrogate and any code point above 0xFFFF that is not a known emoji.
                    character = RemoveEmojis.Replace(character, string.Empty);
                    
                    if (string.IsNullOrEmpty(character))
                    {
                        continue;
                    }
                    
                    var letter = character[0];
                    
                    if (lastWord == null || lastWord.IsEmoji())
                    {
                        // Whitespace never opens a text segment, so spaces at the start or right
                        // after an emoji are lost; inside a text run they are kept.
                        if (!char.IsWhiteSpace(letter))
                        {
                            result.Add(PartialBodyMessage.Text(character));
                        }
                    }
                    else
                    {
                        lastWord.AppendChar(character);
                    }
                }
            }

            // When nothing survives, e.g. empty or all-whitespace input, the whole original text
            // comes back as one text segment.
            if (result.Count.Equals(0))
            {
                result.Add(PartialBodyMessage.Text(text));
            }

            return result;
        }

        static IEnumerable<int> GetUnicodeCodePoints(string s)
        {
            for (var i = 0; i < s.Length; i++)
            {
                // Combines a high/low surrogate pair into one code point and skips the low half;
                // an unpaired surrogate is yielded as its own code unit value.
                var unicodeCodePoint = char.IsSurrogatePair(s, i) ? char.ConvertToUtf32(s, i) : s[i];

                if (unicodeCodePoint > 0xFFFF)
                {
                    i++;
                }

                yield return unicodeCodePoint;
            }
        }
    }
}
