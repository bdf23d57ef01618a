/*
 * Plays a click sound through the shared sound-effects emitter whenever this GameObject's Button
 * is clicked. If no clip is assigned, it falls back to a default clip.
 */
using Functional.Maybe;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery {
    public class ButtonClickSound : MonoBehaviour {
        [SerializeField]
        Button button;
        
        [SerializeField]
        AudioClip audioClip;

        void Start() {
            // Replaces the serialized button with the one on this GameObject; if there is none, no
            // listener is added.
            button = GetComponent<Button>();
            button
                .ToMaybe()
                .Do(btn => button.onClick.AddListener(PlaySound));
            
            audioClip
                .ToMaybe()
                .DoWhenAbsent(() => audioClip = UnityInfrastructureFactory.DefaultButtonClickSound());
        }
        
        private void PlaySound() {
            UnityInfrastructureFactory
                .SoundEffectsEmmiter()
                .PlaySound(audioClip);
        }
    }
}
