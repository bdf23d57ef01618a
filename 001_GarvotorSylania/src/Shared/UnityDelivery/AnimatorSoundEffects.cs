/*
 * Plays the clip at the given index of the serialized audios array through the shared sound
 * effects emitter.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public class AnimatorSoundEffects : MonoBehaviour
    {
        [SerializeField] AudioClip[] audios;

        public void Play(int index)
        {
            // An index outside the array throws IndexOutOfRangeException.
            UnityInfrastructureFactory.SoundEffectsEmmiter().PlaySound(audios[index]);
        }

    }
}
