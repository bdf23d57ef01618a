/*
 * Turns a Button click into an on/off switch whose value lives in the Animator's SliderOn bool, so
 * the shown state and the value can't drift apart.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    [RequireComponent(typeof(Animator), typeof(Button))]
    public class AnimatedToggle : MonoBehaviour
    {
        private const string Key = "SliderOn";

        public event Action<bool> OnToggle;

        private void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                Toggle();
                // Listeners receive the value after it is flipped; SetValue changes it without
                // raising OnToggle.
                var handler = OnToggle;
                if (handler != null) handler.Invoke(GetValue());
            });
        }

        public bool GetValue()
        {
            return GetComponent<Animator>().GetBool(Key);
        }

        public void SetValue(bool value)
        {
            GetComponent<Animator>().SetBool(Key, value);
        }

        private void Toggle() { SetValue(!GetValue()); }
    }
}
