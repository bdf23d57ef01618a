/*
 * Plays looping background music on a hidden AudioSource it creates itself, switching among three
 * tracks loaded asynchronously from Resources. Each Play*Music method returns early if that track
 * is already the source's clip. Otherwise it stops playback, loads the clip, stores it as both the
 * source clip and its own field, and tries to play when loading completes. The enabled flag gates
 * playback. It starts false, so the in-game track that the constructor loads stays silent until
 * SetEnabled(true) starts the source.
 */
using Garvotor.Sylania.Shared.Core.Factories;
using UniRx;
using UnityEngine;
using Garvotor.Sylania.PlayerSettings.Core;


namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class MusicPlayer
    {
        /// <summary>
        /// False until SetEnabled(true); Play does nothing while this is false.
        /// </summary>
        private bool enabled;
        private readonly AudioSource audioSource;
        private AudioClip inGameClip;
        private AudioClip battleClip;
        private AudioClip luckySpinClip;

        public MusicPlayer()
        {
            this.audioSource = CreateAudioSource();
            PlayInGameMusic();
        }
        
        public virtual void PlayInGameMusic()
        {
            // The check looks at the assigned clip, not at whether audio is playing, so a disabled
            // player that already holds this clip also returns early.
            if (IsPlayingThisClip(inGameClip))
            {
                return;
            }

            Stop();
            // Do assigns the clip when it arrives, and DoOnCompleted tries to play once loading
            // ends; Subscribe starts the load.
            LoadInGameClip().Do(SetInGameClip).DoOnCompleted(Play).Subscribe();
        }

        public virtual void PlayTowerDuelMusic()
        {
            if (IsPlayingThisClip(battleClip))
            {
                return;
            }

            Stop();
            LoadTowerDuelClip().Do(SetBattleClip).DoOnCompleted(Play).Subscribe();
        }

        public virtual void PlayLuckySpinMusic()
        {
            if (IsPlayingThisClip(luckySpinClip))
            {
                return;
            }

            Stop();
            LoadLuckySpinClip().Do(SetLuckySpinClip).DoOnCompleted(Play).Subscribe();
        }

        public void SetEnabled(bool enabled)
        {
            // A repeated value is ignored. Disabling stops the source, and enabling plays whatever
            // clip it holds.
            if(this.enabled == enabled) return;
            this.enabled = enabled;
            if (!enabled)
            {
                this.audioSource.Stop();
            }
            else
            {
                this.audioSource.Play();
            }
        }
        
        public bool IsPlaying()
        {
            return audioSource.isPlaying;
        }

        private void SetInGameClip(AudioClip clip)
        {
            this.audioSource.clip = clip;
            inGameClip = clip;
        }

        private void SetBattleClip(AudioClip clip)
        {
            this.audioSource.clip = clip;
            battleClip = clip;
        }

        private void SetLuckySpinClip(AudioClip clip)
        {
            this.audioSource.clip = clip;
            luckySpinClip = clip;
        }

        private void Play()
        {
            // Playback is skipped when the source is already playing or music is disabled.
            if (this.audioSource.isPlaying || !this.enabled) return;
            this.audioSource.Play();
        }

        private void Stop()
        {
            this.audioSource.Stop();
        }

        private IObservable<AudioClip> LoadInGameClip()
        {
            return LoadClip("Sounds/InGame_music");
        }

        private IObservable<AudioClip> LoadTowerDuelClip()
        {
            return LoadClip("Sounds/TowerDuel_music");
        }

        private IObservable<AudioClip> LoadLuckySpinClip()
        {
            return LoadClip("Sounds/LuckySpin_music");
        }

        /// <summary>
        /// A missing resource gives a null asset, and therefore a null clip.
        /// </summary>
        private static IObservable<AudioClip> LoadClip(string path)
        {
            return Resources.LoadAsync<AudioClip>(path)
                .AsAsyncOperationObservable()
                .Select(resource => (AudioClip) resource.asset);
        }

        private AudioSource CreateAudioSource()
        {
            // HideInHierarchy keeps the created object out of the Hierarchy window.
            var gameObject = new GameObject("AudioSource") {hideFlags = HideFlags.HideInHierarchy};
            var audioSource = gameObject.AddComponent<AudioSource>();
            // Looping makes each track repeat until it is stopped or replaced.
            audioSource.loop = true;
            return audioSource;
        }

        private bool IsPlayingThisClip(AudioClip clip)
        {
            // A null source clip never matches, so the first request for a track always loads it.
            return audioSource.clip != null && audioSource.clip == clip;
        }
    }
}
