// Part of the stand-in for Ubiety: Core.GenericTagExtensions, helpers for building generic tags.
namespace Ubiety.Core.GenericTagExtensions
{
    internal static class GenericTagText
    {
        internal static GenericTag WithText(this GenericTag tag, string text)
        {
            tag.InnerText = text;
            return tag;
        }
    }
}
