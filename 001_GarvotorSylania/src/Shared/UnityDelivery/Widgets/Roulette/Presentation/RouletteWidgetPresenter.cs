/*
 * Sits between a roulette's settings and its view. Configure paints each slot into the view and
 * stores the configuration, which SpinTo later reads for the slot count and the sound flag. A
 * local flag gates swipes and taps from the view, and SetRouletteActive sets that flag together
 * with the dimmed icons and the spin text. A spin runs as StartSpin's free turning until the
 * wanted slot is known, then SpinTo eases the wheel onto that slot.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using UniRx;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation
{
    /// <summary>
    /// Drives a roulette widget: paints its slots, lets it be spun while spinning is enabled and
    /// turns it so that a chosen slot lands under the pointer.
    /// </summary>
    public class RouletteWidgetPresenter
    {
        /// <summary>
        /// Number of whole turns added to the landing angle, so that even a short ease still
        /// visibly spins the wheel.
        /// </summary>
        private const int FullTurns = 3;
        private const float FullTurn = 360f;
        private static readonly TimeSpan SpinDuration = TimeSpan.FromSeconds(4);

        private readonly RouletteWidget view;
        /// <summary>
        /// Used until Configure or SetupRotation replaces it.
        /// </summary>
        private RouletteConfiguration configuration = new RouletteConfiguration.Builder().Build();
        private bool spinEnabled = true;

        public RouletteWidgetPresenter(RouletteWidget view)
        {
            this.view = view;
        }

        public void Configure(RouletteConfiguration configuration)
        {
            // Slots are painted by their wheel position, not by list order, so the list may be in
            // any order.
            foreach (var slot in configuration.Slots.GetSlots())
            {
                view.SetSlotImage(slot.GetSlotIndex(), slot.GetName());
                view.SetSlotAmount(slot.GetSlotIndex(), slot.GetAmount());
            }

            // Must come after painting: it stores the configuration that SpinTo reads.
            SetupRotation(configuration);
        }

        public void SetupRotation(RouletteConfiguration configuration)
        {
            this.configuration = configuration;
            view.ConfigureRotation(configuration.Rotable);
        }

        public bool IsSpinEnabled()
        {
            return spinEnabled;
        }

        /// <summary>
        /// Keeps the gate used by OnSpinGesture and the button's interactable state in step.
        /// </summary>
        public void SetSpinButtonEnabled(bool enabled)
        {
            spinEnabled = enabled;
            view.SetSpinButtonEnabled(enabled);
        }

        public void SetRouletteActive(bool active)
        {
            view.SetIconsAlpha(active);
            view.SetSpinText(active);
            // Goes through SetSpinButtonEnabled so that deactivating also blocks swipes, not just
            // the button.
            SetSpinButtonEnabled(active);
        }

        public IObservable<SpinDirection> OnSpinGesture()
        {
            // The flag is read on each emission, so toggling it takes effect on subscriptions that
            // already exist.
            return view.OnSpinInput().Where(_ => spinEnabled);
        }

        public IObservable<Unit> StartSpin()
        {
            return view.StartSpin();
        }

        /// <summary>
        /// Turns the wheel a few full turns in the swipe's direction and stops with the slot's
        /// middle under the pointer.
        /// </summary>
        public IObservable<Unit> SpinTo(RouletteSlot slot, SpinDirection direction)
        {
            // Example with 8 slots: slotAngle is 45, so slot 2's middle is 2 × 45 + 22.5 = 112.5
            // degrees, and the three turns add 1080. Clockwise lands at 112.5 − 1080 = −967.5, the
            // negative z sense the free spin also turns in; counter-clockwise lands at 1192.5.
            var slotAngle = FullTurn / configuration.Slots.GetSlots().Count;
            var slotMiddle = slot.GetSlotIndex() * slotAngle + slotAngle / 2;
            var turns = FullTurns * FullTurn;
            var landingAngle = direction == SpinDirection.Clockwise ? slotMiddle - turns : slotMiddle + turns;
            return view.SpinTo(slot.GetSlotIndex(), landingAngle, SpinDuration, configuration.PlaySpinSound);
        }
    }
}
