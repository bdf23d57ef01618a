/*
 * Truncates a string to a character limit, appending three dots only when something was cut.
 */
namespace Recyclers.Utils.Extensions
{
    public static class TextExtensions
    {
        private const string SuccessiveDots = "...";
        
        public static string Ellipsis(this string text, int limit)
        {
            return text.Length <= limit ? text : text.Substring(0, limit) + SuccessiveDots;
        }
    }
}
