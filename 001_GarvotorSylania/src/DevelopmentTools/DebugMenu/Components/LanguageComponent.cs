/*
 * Fills a dropdown with a fixed list of languages and turns the user's pick into an override of
 * the application language. Choosing the first, default entry clears the override instead. Awake
 * builds the options in list order, so a dropdown index is also an index into availableLanguages,
 * and both the change handler and the initial selection rely on this. The current override is
 * shown before the change listener is attached, so that first assignment does not write an
 * override back.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Core.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.Components
{
    public class LanguageComponent : MonoBehaviour
    {
        /// <summary>
        /// Sentinel id of the Default entry; choosing it clears the override rather than setting
        /// one.
        /// </summary>
        private const string DefaultLanguageCode = "--";
        
        [SerializeField] private Dropdown LanguageSelectorDropdown;

        private readonly List<Language> availableLanguages;
        private List<Dropdown.OptionData> languages;

        public LanguageComponent()
        {
            // Order matters: each entry's dropdown index is its position here, and index 0 is the
            // Default entry that SelectCurrentLanguage falls back to.
            availableLanguages = new List<Language>
            {
                new Language("Default", DefaultLanguageCode),
                new Language("Spanish", LanguageCode.es),
                new Language("Catalan", LanguageCode.es),
                new Language("English", LanguageCode.en),
                new Language("French", LanguageCode.fr),
                new Language("Italian", LanguageCode.it),
                new Language("Portuguese", LanguageCode.pt),
                new Language("Russian", LanguageCode.ru),
                new Language("Turkish", LanguageCode.tr),
                new Language("German", LanguageCode.de),
                new Language("Danish", LanguageCode.da),
                new Language("Finnish", LanguageCode.fi),
                new Language("Norwegian", LanguageCode.nb),
                new Language("Dutch", LanguageCode.nl),
                new Language("Swedish", LanguageCode.sv),
                new Language("Vietnamese", LanguageCode.vi),
                new Language("Polish", LanguageCode.pl),
                new Language("Romanian", LanguageCode.ro)
            };
        }

        private void Awake()
        {
            IEnumerable<Dropdown.OptionData> drownOptions =
                availableLanguages.Select(language => new Dropdown.OptionData(language.Name));
            LanguageSelectorDropdown.options.Clear();
            LanguageSelectorDropdown.options.AddRange(drownOptions);

            // Runs before AddListener, so setting the dropdown value here does not call
            // OnLanguageChanged.
            SelectCurrentLanguage();
            LanguageSelectorDropdown.onValueChanged.AddListener(OnLanguageChanged);
        }

        private void OnLanguageChanged(int selectedId)
        {
            var appLanguage = InfrastructureFactory.ApplicationLanguage();

            // selectedId is a dropdown index, and it maps straight to the list because Awake added
            // one option per entry in order.
            if (availableLanguages[selectedId].Id == DefaultLanguageCode)
            {
                appLanguage.ClearOverride();
                return;
            }
            
            appLanguage.SetOverride(availableLanguages[selectedId].Id);
        }

        private void SelectCurrentLanguage()
        {
            var appLanguage = InfrastructureFactory.ApplicationLanguage();

            int selectedId = 0;
            // With no override, the Default entry at index 0 is shown. Otherwise the first entry
            // whose Id equals the current language's string form is chosen, and First throws if no
            // entry matches.
            if (appLanguage.HasOverride())
            {
                var id = availableLanguages.First(language => language.Id == appLanguage.Get().ToString());
                selectedId = availableLanguages.IndexOf(id);
            }       

            LanguageSelectorDropdown.value = selectedId;
        }

        private class Language
        {
            /// <summary>
            /// A LanguageCode id is kept as its ToString text, so it compares with
            /// appLanguage.Get().ToString() and with the string sentinel alike.
            /// </summary>
            public Language(string name, LanguageCode id)
            {
                Name = name;
                Id = id.ToString();
            }
            
            public Language(string name, string id)
            {
                Name = name;
                Id = id;
            }

            public string Name { get; private set; }
            public string Id { get; private set; }
        }
    }
}
