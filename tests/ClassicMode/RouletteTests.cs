/*
 * Checks the category roulette built from the default roulette prefab. A spin toward a chosen slot
 * settles with that slot's middle at the widget's rotation once enough frames are pumped, and the
 * spin button reports a gesture only while the roulette is active. The constructor resets
 * FrameLoop and instantiates a fresh prefab for each test.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ClassicMode
{
    public class RouletteTests
    {
        private readonly RouletteFactory factory = new RouletteFactory(new SoundPlayer(1, new SoundEffectsEmmiter()));
        private readonly UnityRouletteWidget widget;

        public RouletteTests()
        {
            FrameLoop.Reset();
            widget = Object.Instantiate(Resources.Load<UnityRouletteWidget>("Prefabs/Roulettes/default"));
        }

        [Fact]
        public void TheCategoryRouletteSpinsForSomeSecondsAndStopsWithTheChosenCategoryUnderThePointer()
        {
            var roulette = factory.CreateRoulette(widget);
            var slots = factory.CreateCategoryCollection();
            roulette.Configure(new RouletteConfiguration.Builder().Slots(slots).Build());
            var sports = slots.GetByName("Sports");
            var landed = false;

            roulette.SpinTo(sports, SpinDirection.Clockwise).Subscribe(_ => landed = true);
            // Still spinning after 180 frames but landed by 270 bounds how many frames the spin
            // animation takes.
            FrameLoop.RunFrames(180);
            Assert.False(landed);
            FrameLoop.RunFrames(90);

            Assert.True(landed);
            // The expected rest angle is the middle of the Sports slot. With, say, 6 slots each
            // spans 60°, and slot index 2 gives 2 × 60 + 30 = 150°. Mathf.Repeat first folds the
            // widget's z rotation into 0–360, and the comparison is to one decimal place.
            var slotAngle = 360f / slots.GetSlots().Count;
            var sportsMiddle = sports.GetSlotIndex() * slotAngle + slotAngle / 2;
            Assert.Equal(sportsMiddle, Mathf.Repeat(widget.transform.localEulerAngles.z, 360f), 1);
        }

        [Fact]
        public void TheSpinButtonStartsASpinOnlyWhileTheRouletteIsActive()
        {
            var roulette = factory.CreateRoulette(widget);
            roulette.Configure(new RouletteConfiguration.Builder().Slots(factory.CreateCategoryCollection()).Build());
            var gestures = new List<SpinDirection>();
            roulette.OnSpinGesture().Subscribe(gestures.Add);
            // The true argument includes inactive children, so the button is found even while
            // hidden.
            var spinButton = widget.GetComponentsInChildren<Button>(true).First(button => button.name == "spinButton");

            roulette.SetRouletteActive(false);
            // This click comes while the roulette is inactive and must produce no gesture; only
            // the second click counts.
            spinButton.onClick.Invoke();
            roulette.SetRouletteActive(true);
            spinButton.onClick.Invoke();

            Assert.Equal(new[] { SpinDirection.Clockwise }, gestures);
            Assert.True(spinButton.interactable);
        }
    }
}
