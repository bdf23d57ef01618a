using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shared.UnityDelivery.Translation
{
    /// <summary>
    /// Translation key of each category's name, the keys the missions and quests texts use.
    /// </summary>
    public static class CategoryKeys
    {
        private static readonly Dictionary<Category, string> Keys = new Dictionary<Category, string>
        {
            {Category.History, "TID_trivia_cat_01"},
            {Category.Geography, "TID_trivia_cat_02"},
            {Category.Arts, "TID_trivia_cat_03"},
            {Category.Sports, "TID_trivia_cat_04"},
            {Category.Entertainment, "TID_trivia_cat_05"},
            {Category.Science, "TID_trivia_cat_06"}
        };

        public static string GetKey(Category category)
        {
            return Keys[category];
        }
    }
}
