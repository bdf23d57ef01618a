/*
 * Describes a settings panel that raises events for the rules, language selection and opening, and
 * lets callers show or hide it, update the language shown and enable or disable the language
 * option.
 */
namespace Garvotor.Sylania.Shared.Presentation.Widgets
{
    public interface GameSettingsWidget
    {
        event System.Action OnRules;
        event System.Action OnSelectLanguage;
        event System.Action SettingsOpened;
        void UpdateLanguage(string language);
        void EnableLanguage();
        void DisableLanguage();
        void Hide();
        void Show();
    }
}
