/*
 * Stores each toggle in Unity PlayerPrefs as the int 1 or 0, under "settings_" plus the enum name
 * (for example "settings_Music"). A toggle that was never saved reads as on, because Get defaults
 * to 1. Any stored value other than 1 reads as off.
 */
using Garvotor.Sylania.PlayerSettings.Core;
using UnityEngine;

namespace Garvotor.Sylania.PlayerSettings.Infrastructure
{
    public class UnitySettingsRepository : SettingsRepository
    {
        private const int True = 1;
        private const int False = 0;

        public void Set(ToggleProperty property, bool active)
        {
            PlayerPrefs.SetInt("settings_" + property, Serialize(active));
        }

        public bool Get(ToggleProperty property)
        {
            return Deserialize(PlayerPrefs.GetInt("settings_" + property, True));
        }

        private static bool Deserialize(int active)
        {
            return active == True;
        }

        private static int Serialize(bool value)
        {
            return value ? True : False;
        }
    }
}
