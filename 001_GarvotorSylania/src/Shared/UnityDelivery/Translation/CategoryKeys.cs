using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shared.UnityDelivery.Translation
{
    /// <summary>
    /// The translation key of each question category's name, "TID_" and the category in lower case.
    /// </summary>
    public static class CategoryKeys
    {
        public static string GetKey(Category category)
        {
            return "TID_" + category.ToString().ToLowerInvariant();
        }
    }
}
