/*
 * Describes a roulette view that is set up with a sound player, reports spin input as a stream of
 * SpinDirection values and runs spins as observables that signal completion with Unit.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View
{
    public interface RouletteWidget
    {
        void Setup(SoundPlayer soundPlayer);
        void SetSpinButtonEnabled(bool value);
        void SetSpinText(bool value);
        void SetIconsAlpha(bool value);
        void SetSlotImage(int slotIndex, string imageName);
        void SetSlotAmount(int slotIndex, int amount);
        void ResetRotation();
        void ConfigureRotation(Func<bool> rotable);

        Button GetSpinButton();
        GameObject GetSpinButtonSpotlight();

        IObservable<SpinDirection> OnSpinInput();
        /// <summary>
        /// Takes the target slot, the angle to land at, how long the spin lasts and whether to play
        /// the spin sound.
        /// </summary>
        IObservable<Unit> SpinTo(int slotIndex, float landingAngle, TimeSpan duration, bool playSpinSound);
        IObservable<Unit> StartSpin();
    }
}
