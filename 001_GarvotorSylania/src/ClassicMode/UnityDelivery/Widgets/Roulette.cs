/*
 * Spins the roulette so it stops on a requested slot. SpinUntil picks an absolute landing angle:
 * five full turns, plus the slot's centre, plus a random offset. A 5-second cubic-out tween from 0
 * to 1 then interpolates the z rotation from the current angle to that target. While it runs,
 * sector crossings play tick sounds and drive the ticker, and the animator slows down. On
 * completion, the slot's icon animation and sound play. Non-crown slots add a one-second wait
 * afterwards. Setup must supply the SoundPlayer before any spin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using Random = UnityEngine.Random;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class Roulette : MonoBehaviour
    {
        [SerializeField]
#pragma warning disable 0649
        private RouletteTicker rouletteTicker;
        [SerializeField]
        private AudioClip tickSound;
        [SerializeField]
        private AudioClip spinSound;
        [SerializeField]
        private AudioClip categorySound;
        [SerializeField]
        private AudioClip crownSound;
        [SerializeField]
        private ScaleTweener[] slotIcons;
        [SerializeField]
        private Animator animator;
        #pragma warning restore 0649

        private const float AnglesInACircumference = 360;
        private const float SpinningDuration = 5.0f;
        private const float NumberOfRevolutions = 5;
        private const float FinalDelay = 1.0f;

        private float initialAngle;
        private float landingAngle;
        private SoundPlayer soundPlayer;

        public IObservable<Unit> SpinUntil(RouletteSlot slot)
        {
            // Unity reports the Euler z angle in the 0–360 range. It only sets where the motion
            // starts. The stop angle does not depend on it.
            initialAngle = transform.localRotation.eulerAngles.z;
            landingAngle = LandingAngle(slot);

            // The slot animation and sound are attached to completion, so they play when the tween
            // reaches the landing angle.
            var spinning = Garvotor.Utilities.Rx.RxTween.Make(0, 1, SpinningDuration, Easings.CubicOut)
                .Compose(UpdateRouletteAngle)
                .DoOnCompleted(() => PlaySlotAnimation(slot))
                .DoOnCompleted(() => PlaySlotSound(slot));

            if (slot != RouletteSlot.Crown) {
                // A crown result completes right when the spin stops. Any other slot holds
                // completion for FinalDelay, one second, longer.
                spinning = spinning.Concat(Wait());
            }
            // The spin sound and animator trigger fire when SpinUntil is called, not when the
            // returned observable is subscribed.
            soundPlayer.Play(spinSound);
            animator.SetTrigger("spinAnimation");
            return spinning;
        }

        private void PlaySlotAnimation(RouletteSlot slot)
        {
            slotIcons[SlotIndex(slot)].Play().Subscribe();
        }

        private void PlaySlotSound(RouletteSlot slot)
        {
            soundPlayer.Play(slot == RouletteSlot.Crown ? crownSound : categorySound);
        }

        private float LandingAngle(RouletteSlot slot)
        {
            // 360 × 5 = 1800 degrees, five full turns before the slot angle is added.
            var minAngleChange = AnglesInACircumference * NumberOfRevolutions;

            var slotMiddleAngleInCircularQuadrant = MiddleOfSlot(slot);

            // With seven slots each sector spans about 51.43 degrees, so half a sector is about
            // 25.7. An offset of at most 17.5 either way keeps the stop inside the chosen sector.
            float maxAngleDisplacementInsideSlot = 17.5f;

            var clockwisePositiveAngleOffset =
                Random.Range(-maxAngleDisplacementInsideSlot, maxAngleDisplacementInsideSlot);

            // Example for Science, index 2: 1800 + 128.57 + offset. With a zero offset that gives
            // 1928.57, and 1928.57 / 51.43 ≈ 37.5, which floors to 37, and 37 % 7 = 2, back to
            // Science.
            return minAngleChange + slotMiddleAngleInCircularQuadrant + clockwisePositiveAngleOffset;
        }

        private IObservable<Unit> UpdateRouletteAngle(IObservable<float> param)
        {
            return param
                .Do(t => { animator.speed = 1.0f - t; })
                .Select(t => { return initialAngle + t * (landingAngle - initialAngle); })
                .Do(angle => { transform.localRotation = Quaternion.Euler(0, 0, angle); })
                .Select(AngleToCategory)
                .DistinctUntilChanged()
                .Do(_ => soundPlayer.Play(tickSound))
                .ThrottleFirst(TimeSpan.FromMilliseconds(100))
                .Do(_ => rouletteTicker.Tick())
                .AsUnitObservable();
        }

        private float MiddleOfSlot(RouletteSlot slot)
        {
            var slotCount = SlotCount();
            var oneSlotAngles = AnglesInACircumference / slotCount;
            var startSlotAngle = oneSlotAngles / 2;
            var slotIndex = SlotIndex(slot);
            // The centre of the slot at index i is half a sector plus i sectors. With seven slots,
            // Crown (index 0) is at about 25.71 degrees and Entertainment (index 6) at about
            // 334.29.
            return startSlotAngle + oneSlotAngles * slotIndex;
        }

        private int SlotIndex(RouletteSlot slot)
        {
            switch (slot) {
                case RouletteSlot.Crown:
                    return 0;
                case RouletteSlot.Geography:
                    return 1;
                case RouletteSlot.Science:
                    return 2;
                case RouletteSlot.History:
                    return 3;
                case RouletteSlot.Sports:
                    return 4;
                case RouletteSlot.Arts:
                    return 5;
                case RouletteSlot.Entertainment:
                    return 6;
                default:
                    throw new ArgumentException("Invalid slot. Cannot compute slot index");
            }
        }

        private RouletteSlot AngleToCategory(float angle)
        {
            // 51.42857 is 360 / 7, so this mapping agrees with MiddleOfSlot only while there are
            // seven slots.
            var sectorSize = 51.42857f;
            var categoryIndex = Mathf.FloorToInt(angle / sectorSize);
            return IndexToSlot(categoryIndex);
        }

        private RouletteSlot IndexToSlot(int categoryIndex)
        {
            // The modulo folds indices from the extra revolutions back into 0–6. For example,
            // index 37 becomes 2.
            switch (categoryIndex % SlotCount()) {
                case 0:
                    return RouletteSlot.Crown;
                case 1:
                    return RouletteSlot.Geography;
                case 2:
                    return RouletteSlot.Science;
                case 3:
                    return RouletteSlot.History;
                case 4:
                    return RouletteSlot.Sports;
                case 5:
                    return RouletteSlot.Arts;
                case 6:
                    return RouletteSlot.Entertainment;
                default:
                    throw new ArgumentException("Invalid index. Cannot compute slot from index: " + categoryIndex);
            }
        }

        internal void Setup(SoundPlayer soundPlayer)
        {
            // Must be called before SpinUntil, which plays sounds through this player immediately.
            this.soundPlayer = soundPlayer;
        }

        private static int SlotCount()
        {
            // The count comes from the number of names in the enum. The switches above handle
            // indices 0 to 6 only, so they agree with this count only when it is seven.
            return Enum.GetNames(typeof(RouletteSlot)).Length;
        }

        private static IObservable<Unit> Wait()
        {
            // Emits once after FinalDelay and then completes.
            return Observable.Timer(TimeSpan.FromSeconds(FinalDelay)).AsUnitObservable();
        }
    }
}
