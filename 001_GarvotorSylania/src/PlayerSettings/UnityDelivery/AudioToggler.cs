/*
 * Turns sound effects and music on or off by passing the flag straight to the matching player; the
 * methods are virtual so they can be overridden.
 */
using Garvotor.Sylania.Shared.UnityDelivery;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery
{
    public class AudioToggler
    {
        private readonly SoundPlayer soundPlayer;
        private readonly MusicPlayer musicPlayer;

        public AudioToggler() { }

        public AudioToggler(SoundPlayer soundPlayer, MusicPlayer musicPlayer)
        {
            this.soundPlayer = soundPlayer;
            this.musicPlayer = musicPlayer;
        }

        public virtual void ToggleSFX(bool active)
        {
            soundPlayer.SetEnabled(active);
        }

        public virtual void ToggleMusic(bool active)
        {
            musicPlayer.SetEnabled(active);
        }
    }
}
