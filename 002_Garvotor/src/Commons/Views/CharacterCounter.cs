/*
 * Shows how many characters are left in an input field, computed as characterLimit minus the
 * current text length. The counter is visible only while the field has focus. The value
 * subscription is made in Start and disposed in OnDestroy.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Commons.Views {
    public class CharacterCounter : MonoBehaviour {
        public Text Counter;
        public InputField Input;

        private IDisposable disposable;

        private void Start() {
            disposable = Input.OnValueChangedAsObservable()
                .Subscribe(UpdateCounter);
        }

        private void UpdateCounter(string value) {
            // With a limit of 140 and 25 characters typed, this shows "115".
            Counter.text = (Input.characterLimit - value.Length).ToString();
        }

        private void Update() {
            // Runs every frame, so the counter appears and disappears as focus changes.
            Counter.gameObject.SetActive(Input.isFocused);
        }

        private void OnDestroy() {
            disposable.Dispose();
        }
    }
}
