/*
 * Holds a roulette widget's settings, which can only be made through the nested Builder. The
 * builder starts with the spin sound on and a rotable check that always answers true. Slots stay
 * null until they are set. Rotable is kept as a function rather than a bool, so whoever reads it
 * can ask again later and get the current answer.
 */
using System;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model
{
    /// <summary>
    /// How a roulette widget is set up: its slots, whether a spin plays the spin sound and when
    /// the player may turn the wheel by hand.
    /// </summary>
    public class RouletteConfiguration
    {
        /// <summary>
        /// Private, so Builder.Build is the only way to create one.
        /// </summary>
        private RouletteConfiguration(RouletteSlotsConfiguration slots, bool playSpinSound, Func<bool> rotable)
        {
            Slots = slots;
            PlaySpinSound = playSpinSound;
            Rotable = rotable;
        }

        public RouletteSlotsConfiguration Slots { get; private set; }
        public bool PlaySpinSound { get; private set; }
        public Func<bool> Rotable { get; private set; }

        public class Builder
        {
            /// <summary>
            /// Stays null if Slots is never called, and Build passes it on unchecked.
            /// </summary>
            private RouletteSlotsConfiguration slots;
            private bool playSpinSound = true;
            private Func<bool> rotable = () => true;

            /// <summary>
            /// Each setter returns the builder for chaining, and a later call replaces the earlier
            /// value.
            /// </summary>
            public Builder Slots(RouletteSlotsConfiguration slots)
            {
                this.slots = slots;
                return this;
            }

            public Builder PlaySpinSound(bool playSpinSound)
            {
                this.playSpinSound = playSpinSound;
                return this;
            }

            public Builder Rotable(Func<bool> rotable)
            {
                this.rotable = rotable;
                return this;
            }

            /// <summary>
            /// Copies the builder's current values. Changing the builder afterwards does not alter
            /// configurations already built, but they share the same slots object and delegate.
            /// </summary>
            public RouletteConfiguration Build()
            {
                return new RouletteConfiguration(slots, playSpinSound, rotable);
            }
        }
    }
}
