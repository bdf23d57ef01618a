/*
 * Plays clips on a fixed pool of hidden AudioSource objects. The constructor builds one source per
 * channel and subscribes Play to the emitter, so every clip sent through SoundEffectsEmmiter lands
 * here. Play takes a source from the queue and puts it back after the clip's length. While every
 * source is busy, new clips are dropped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class SoundPlayer
    {
        private readonly Queue<AudioSource> audioSources;
        private bool enabled = true;

        protected SoundPlayer() { }

        public SoundPlayer(int channels, SoundEffectsEmmiter soundEffectsEmmiter)
        {
            audioSources = new Queue<AudioSource>();

            for (var i = 0; i < channels; i++)
            {
                audioSources.Enqueue(CreateAudioSource());
            }

            soundEffectsEmmiter.PlaySoundEffect.Subscribe(Play);
        }

        public void SetEnabled(bool enabled)
        {
            this.enabled = enabled;
        }

        public virtual void Play(AudioClip clip)
        {

            if (!enabled)
                return;

            // For example, with 2 channels, a third clip started while the first two are still
            // playing is skipped rather than queued.
            if (audioSources.Count == 0)
                return;

            var audioSource =  audioSources.Dequeue();
            audioSource.clip = clip;
			audioSource.Play();

            Observable
                .Timer(TimeSpan.FromSeconds(clip.length))
                .Subscribe(_ => audioSources.Enqueue(audioSource));
        }

        private AudioSource CreateAudioSource()
        {
            var go = new GameObject("AudioSource");
            go.hideFlags |= HideFlags.HideInHierarchy;
            return go.AddComponent<AudioSource>();
        }
    }
}
