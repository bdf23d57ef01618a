using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View
{
    /// <summary>
    /// The roulette wheel on screen: its slot icons and amounts, the spin button, and the wheel
    /// itself, which the player may swipe and which spins to a landing angle.
    /// </summary>
    public class UnityRouletteWidget : Spinneable, RouletteWidget
    {
        private const string SlotIconsPath = "Roulette/Slots/";
        private const float FreeSpinDegreesPerSecond = 720f;
        private const float InactiveIconsAlpha = 0.5f;

        [SerializeField] private Button spinButton;
        [SerializeField] private GameObject spinButtonSpotlight;
        [SerializeField] private GameObject spinText;
        [SerializeField] private CanvasGroup icons;
        [SerializeField] private Image[] slotImages;
        [SerializeField] private Text[] slotAmounts;
        [SerializeField] private AudioClip spinSound;

        private SoundPlayer soundPlayer;

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        public void SetSpinButtonEnabled(bool value)
        {
            spinButton.interactable = value;
        }

        public void SetSpinText(bool value)
        {
            spinText.SetActive(value);
        }

        public void SetIconsAlpha(bool value)
        {
            icons.alpha = value ? 1f : InactiveIconsAlpha;
        }

        public void SetSlotImage(int slotIndex, string imageName)
        {
            if (slotIndex < slotImages.Length)
            {
                slotImages[slotIndex].sprite = Resources.Load<Sprite>(SlotIconsPath + imageName);
            }
        }

        public void SetSlotAmount(int slotIndex, int amount)
        {
            if (slotIndex < slotAmounts.Length)
            {
                slotAmounts[slotIndex].text = amount > 0 ? amount.ToString() : string.Empty;
            }
        }

        public void ResetRotation()
        {
            transform.localRotation = Quaternion.identity;
        }

        public void ConfigureRotation(Func<bool> rotable)
        {
            Rotable = rotable;
        }

        public Button GetSpinButton()
        {
            return spinButton;
        }

        public GameObject GetSpinButtonSpotlight()
        {
            return spinButtonSpotlight;
        }

        public IObservable<SpinDirection> OnSpinInput()
        {
            return OnSwipe().Merge(spinButton.onClick.AsObservable().Select(_ => SpinDirection.Clockwise));
        }

        /// <summary>
        /// Keeps the wheel turning for as long as it is subscribed; it never emits, so whatever
        /// it is merged with decides when the free spin ends.
        /// </summary>
        public IObservable<Unit> StartSpin()
        {
            return Observable.EveryUpdate()
                .Do(_ => transform.Rotate(new Vector3(0f, 0f, -FreeSpinDegreesPerSecond * UnityEngine.Time.deltaTime)))
                .Where(_ => false)
                .AsUnitObservable();
        }

        /// <summary>
        /// Eases the wheel from where it stands to the landing angle over the duration, then emits
        /// once and completes.
        /// </summary>
        public IObservable<Unit> SpinTo(int slotIndex, float landingAngle, TimeSpan duration, bool playSpinSound)
        {
            return Observable.Defer(() =>
            {
                if (playSpinSound)
                {
                    soundPlayer.Play(spinSound);
                }

                var startAngle = transform.localEulerAngles.z;
                var seconds = (float) duration.TotalSeconds;
                var elapsed = 0f;
                return Observable.EveryUpdate()
                    .Do(_ =>
                    {
                        elapsed = Mathf.Min(elapsed + UnityEngine.Time.deltaTime, seconds);
                        var progress = elapsed / seconds;
                        var eased = 1f - (1f - progress) * (1f - progress);
                        transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Lerp(startAngle, landingAngle, eased));
                    })
                    .First(_ => elapsed >= seconds)
                    .AsUnitObservable();
            });
        }
    }
}
