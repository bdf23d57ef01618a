/*
 * Helpers for UI Text that measure a string's width, copy display settings from one Text to
 * another, and shorten text with a trailing "..." so it fits its rect.
 */
using UnityEngine;
using UnityEngine.UI;



namespace Chameleon {
    public static class TextExtensions {
        private const string SucesiveDots = "...";
        
        public static int CalculateLengthOfMessage(this Text text) {
            return CalculateLengthOf(text, text.text);
        }
        
        /// <summary>
        /// The width is the sum of each character's advance at the label's fontSize, with no
        /// kerning or line wrapping.
        /// </summary>
        public static int CalculateLengthOf(this Text text, string message) {
            var totalLength = 0;

            var font = text.font;
            var characterInfo = new CharacterInfo();

            var charArr = message.ToCharArray();

            foreach (var character in charArr) {
                font.GetCharacterInfo(character, out characterInfo, text.fontSize);
                totalLength += characterInfo.advance;
            }

            return totalLength;
        }

        public static void Clone(this Text text, Text otherText) {
            text.font = otherText.font;
            // The color is copied too, so a caller that wants another color sets it afterwards.
            text.color = otherText.color;
            text.fontSize = otherText.fontSize;
            text.fontStyle = otherText.fontStyle;
            text.alignment = otherText.alignment;
            text.horizontalOverflow = otherText.horizontalOverflow;
            text.verticalOverflow = otherText.verticalOverflow;
        }
        
        public static void CloneResizeText(this Text text, Text otherText) {
            text.resizeTextForBestFit = otherText.resizeTextForBestFit;
            text.resizeTextMaxSize = otherText.resizeTextMaxSize;
            text.resizeTextMinSize = otherText.resizeTextMinSize;
        }

        public static void Ellipsis(this Text label) {
            var parentRectTransform = label.GetComponent<RectTransform>();
            var size = parentRectTransform.rect.size;
            var ratio = label.preferredWidth / size.x;
            if (ratio <= 1) {
                return;
            }

            var length = label.text.Length;
            // The expression reduces to length divided by ratio, which assumes all characters are
            // equally wide. For example, 40 characters with a preferred width of 300 in a 200-wide
            // rect give a ratio of 1.5 and 27 after rounding, so 24 characters plus "..." remain.
            var boundedLength = Mathf.RoundToInt((length / ratio / length) * length);

            var newMaxLength = Mathf.Max(0, boundedLength - SucesiveDots.Length);
            label.text = label.text.Substring(0, newMaxLength) + SucesiveDots;
        }
    }
}
