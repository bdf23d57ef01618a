/*
 * Stores and reads one boolean for each toggle property.
 */
namespace Garvotor.Sylania.PlayerSettings.Core
{
    public interface SettingsRepository
    {
        void Set(ToggleProperty property, bool active);
        bool Get(ToggleProperty property);
    }
}
