using System.Globalization;
using System.Linq;
using System.Text;

namespace Quadevel.Core.Utils.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The text with accents and other marks taken off its letters ("Jos\u00e9" gives "Jose").
        /// </summary>
        public static string RemoveDiacritics(this string text)
        {
            if (text == null)
            {
                return null;
            }
            var letters = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                .ToArray();
            return new string(letters).Normalize(NormalizationForm.FormC);
        }
    }
}
