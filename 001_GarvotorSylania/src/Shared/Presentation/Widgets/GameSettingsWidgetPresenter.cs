/*
 * Connects a settings widget to a language selection modal and to the game language service. The
 * public constructor wires every event: the widget's language button opens the modal, and both
 * opening the settings and closing the modal refresh the widget's language label from the service.
 * The widget's rules request is re-raised as this presenter's OnRules event. Present and
 * HideSettings only show or hide the widget. The factory holds the shared modal presenter and
 * language service and pairs them with each widget it is given.
 */
using System;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Presentation.Modals;

namespace Garvotor.Sylania.Shared.Presentation.Widgets
{
    public class GameSettingsWidgetPresenter
    {
        private readonly GameSettingsWidget gameSettingsWidget;
        private readonly LanguageSelectionModalPresenter languageSelectionModalPresenter;
        private readonly GameLanguageService gameLanguageService;

        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does nothing instead of
        /// throwing.
        /// </summary>
        public virtual event Action OnRules = delegate { };

        /// <summary>
        /// Leaves every field null and subscribes to nothing, so only overridden members can be
        /// used on an instance built this way.
        /// </summary>
        protected GameSettingsWidgetPresenter()
        {
        }
        
        public GameSettingsWidgetPresenter(GameSettingsWidget gameSettingsWidget,
            LanguageSelectionModalPresenter languageSelectionModalPresenter, GameLanguageService gameLanguageService)
        {
            this.gameSettingsWidget = gameSettingsWidget;
            this.languageSelectionModalPresenter = languageSelectionModalPresenter;
            this.gameLanguageService = gameLanguageService;

            // These subscriptions are never removed, so the handlers stay attached for as long as
            // the widget and modal presenter exist.
            this.gameSettingsWidget.OnSelectLanguage += OpenLanguageSelectionModal;
            this.gameSettingsWidget.SettingsOpened += UpdateSelectedLanguage;
            this.gameSettingsWidget.OnRules += () => OnRules();
            // The factory passes one modal presenter to every presenter it creates, so each
            // created presenter adds its own handler to this OnClose event.
            this.languageSelectionModalPresenter.OnClose += UpdateSelectedLanguage;
        }

        public virtual void HideSettings()
        {
            gameSettingsWidget.Hide();
        }
        
        public virtual void Present()
        {
            gameSettingsWidget.Show();
        }

        private void OpenLanguageSelectionModal()
        {
            languageSelectionModalPresenter.Present();
        }

        private void UpdateSelectedLanguage()
        {
            string currentLanguageCode = gameLanguageService.GetGameLanguage();
            // The current language code must be a key of SupportedLanguagesByCode(); the name
            // found there is the text shown on the widget.
            string currentLanguageName = gameLanguageService.SupportedLanguagesByCode()[currentLanguageCode];
            gameSettingsWidget.UpdateLanguage(currentLanguageName);
        }
    }

    public class GameSettingsWidgetPresenterFactory
    {
        private readonly LanguageSelectionModalPresenter languageSelectionModalPresenter;
        private readonly GameLanguageService gameLanguageService;

        protected GameSettingsWidgetPresenterFactory()
        {
        }
        
        public GameSettingsWidgetPresenterFactory(LanguageSelectionModalPresenter languageSelectionModalPresenter, GameLanguageService gameLanguageService)
        {
            this.languageSelectionModalPresenter = languageSelectionModalPresenter;
            this.gameLanguageService = gameLanguageService;
        }

        public virtual GameSettingsWidgetPresenter Create(GameSettingsWidget gameSettingsWidget)
        {
            return new GameSettingsWidgetPresenter(gameSettingsWidget, languageSelectionModalPresenter, gameLanguageService);
        }
    }
}
