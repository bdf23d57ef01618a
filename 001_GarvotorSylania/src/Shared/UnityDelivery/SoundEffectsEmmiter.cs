/*
 * Broadcasts sound clips through an emitter that a player subscribes to. The player keeps a fixed
 * pool of hidden audio sources, one per channel, and plays each clip on a free one.
 */
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class SoundEffectsEmmiter
    {
        private readonly ISubject<AudioClip> eventEmitter = new Subject<AudioClip>();

        public SoundEffectsEmmiter()
        {
        }

        public IObservable<AudioClip> PlaySoundEffect
        {
            get { return eventEmitter; }
        }

        public void PlaySound(AudioClip soundEffect)
        {
            eventEmitter.OnNext(soundEffect);
        }
    }
    
    public class SoundPlayer
    {
        private readonly System.Collections.Generic.Queue<AudioSource> audioSources;
        private bool enabled = true;

        protected SoundPlayer()
        {
        }

        public SoundPlayer(int channels, SoundEffectsEmmiter soundEffectsEmmiter)
        {
            audioSources = new System.Collections.Generic.Queue<AudioSource>();
            for (var count = 0; count < channels; count++)
            {
                audioSources.Enqueue(CreateAudioSource());
            }

            // Every emitted clip goes to Play from construction on.
            soundEffectsEmmiter.PlaySoundEffect.Subscribe(Play);
        }

        public void SetEnabled(bool enabled)
        {
            this.enabled = enabled;
        }

        public virtual void Play(AudioClip clip)
        {
            if (!enabled)
            {
                return;
            }

            // When all channels are busy the clip is dropped, not queued.
            if (audioSources.Count == 0)
            {
                return;
            }

            var audioSource = audioSources.Dequeue();
            audioSource.clip = clip;
            audioSource.Play();
            // The source returns to the pool once the clip's length has passed; with 2 channels, a
            // third overlapping clip is dropped.
            Observable.Timer(System.TimeSpan.FromSeconds(clip.length)).Subscribe(_ => { audioSources.Enqueue(audioSource); });
        }

        private AudioSource CreateAudioSource()
        {
            // Each source lives on its own GameObject hidden from the hierarchy.
            var gameObject = new GameObject("AudioSource") { hideFlags = HideFlags.HideInHierarchy };
            return gameObject.AddComponent<AudioSource>();
        }
    }
}
