/*
 * Writes a toggle to the settings repository. For the music, sound and vibration toggles only, it
 * also reports the change to metrics, using a tracked set filled once in the constructor.
 */
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class ToggleSetting
    {
        private readonly SettingsRepository settingsRepository;
        private readonly Metrics metrics;
        private readonly List<ToggleProperty> propertiesToTrack = new List<ToggleProperty>();

        protected ToggleSetting()
        {
        }

        public ToggleSetting(SettingsRepository settingsRepository, Metrics metrics)
        {
            this.settingsRepository = settingsRepository;
            this.metrics = metrics;

            InitSettingToSendMetric();
        }

        public virtual void Execute(ToggleProperty setting, bool active)
        {
            settingsRepository.Set(setting, active);

            // The setting is already stored at this point whether or not it is tracked. FirstMaybe
            // has a value only for a tracked property, so Music switched off sends
            // SettingChanged(false, Music), while MailNews sends nothing.
            propertiesToTrack
                .FirstMaybe(property => property == setting)
                .Do(property => metrics.SettingChanged(active, setting));
        }

        // Sound & Music & Vibration
        private void InitSettingToSendMetric()
        {
            propertiesToTrack.Add(ToggleProperty.Music);
            propertiesToTrack.Add(ToggleProperty.Sound);
            propertiesToTrack.Add(ToggleProperty.Vibration);
        }
    }
}
