using System;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Translation;
using Garvotor.Translation;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// A bingo category's name in the player's language, under the key the game's categories use.
    /// </summary>
    public class BingoTranslatorAdapter : TranslatorAdapter
    {
        private readonly Translator translator;

        public BingoTranslatorAdapter(Translator translator)
        {
            this.translator = translator;
        }

        public string FindCategoryKey(BingoCategory bingoCategory)
        {
            var category = (Category) Enum.Parse(typeof(Category), bingoCategory.ToString());
            return translator.Translate(CategoryKeys.GetKey(category));
        }
    }
}
