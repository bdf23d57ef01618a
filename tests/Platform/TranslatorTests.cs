/*
 * Checks TranslatorProvider's static translator. Set up with a language code, it fills a localized
 * label with a positional parameter. A missing key is reported through OnKeyNotFound and returned
 * as the resolved key, and a language the config lacks throws. Because the translator is shared
 * static state, each test starts with InitTranslator.
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Platform
{
    public class TranslatorTests
    {
        [Fact]
        public void LabelShowsTheChosenLanguagesTextFromTheConfigAsset()
        {
            var language = new UnityApplicationLanguage();
            // The override is only needed while the code is read, and it is cleared at once so it
            // doesn't carry into other tests.
            language.SetOverride("es");
            TranslatorProvider.InitTranslator(language.GetLanguageCodeForTranslator());
            language.ClearOverride();
            var label = new GameObject("Prize", typeof(TextMeshProUGUI)).AddComponent<ParameterizedLocalizedTextMeshPro>();

            // 30 fills the first positional slot, giving "Has ganado 30 monedas".
            label.RefreshByPositionWithKey("TID_won_coins_txt", 30);

            Assert.Equal("Has ganado 30 monedas", label.textComponent.text);
        }

        [Fact]
        public void MissingKeyIsReportedAndShownAsItsKey()
        {
            TranslatorProvider.InitTranslator("en");
            string reported = null;
            TranslatorProvider.GetTranslator().OnKeyNotFound += key => reported = key;

            // The named value replaces {mode} before the lookup, so the key reported and returned
            // is TID_free_title, not the template.
            var text = TranslatorProvider.GetTranslator().TranslateByName("TID_{mode}_title",
                MixedParamsBuilder.NewInstance().SetNamedValue("mode", "free").Build());

            Assert.Equal("TID_free_title", reported);
            Assert.Equal("TID_free_title", text);
        }

        [Fact]
        public void LanguageTheConfigLacksIsRefused()
        {
            Assert.Throws<LanguageNotFoundException>(() => TranslatorProvider.InitTranslator("vi"));
        }
    }
}
