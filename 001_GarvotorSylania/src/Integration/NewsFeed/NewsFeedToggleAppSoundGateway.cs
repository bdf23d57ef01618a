using Garvotor.Sylania.NewsFeed;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.Integration.NewsFeed
{
    /// <summary>
    /// Silences the game's music while a news video plays, and gives it back as the player's
    /// music setting says afterwards.
    /// </summary>
    public class NewsFeedToggleAppSoundGateway : ToggleAppSoundGateway
    {
        private readonly MusicPlayer musicPlayer;
        private readonly SettingsRepository settingsRepository;

        public NewsFeedToggleAppSoundGateway(MusicPlayer musicPlayer, SettingsRepository settingsRepository)
        {
            this.musicPlayer = musicPlayer;
            this.settingsRepository = settingsRepository;
        }

        public void Start()
        {
            musicPlayer.SetEnabled(settingsRepository.Get(ToggleProperty.Music));
        }

        public void Stop()
        {
            musicPlayer.SetEnabled(false);
        }
    }
}
