/*
 * Relays each clip passed to PlaySound to the current subscribers of PlaySoundEffect. A plain
 * Subject keeps no history, so later subscribers miss earlier clips.
 */
using System;
using UnityEngine;
using UniRx;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class SoundEffectsEmmiter
    {
        private readonly ISubject<AudioClip> eventEmitter = new Subject<AudioClip>();

        public IObservable<AudioClip> PlaySoundEffect
        {
            get { return eventEmitter; }
        }

        public void PlaySound(AudioClip soundEffect)
        {
            eventEmitter.OnNext(soundEffect);
        }
    }
}
