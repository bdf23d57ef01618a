/*
 * Animates the wheel. StartSpinning builds a per-frame angle stream from SpinRouletteService,
 * applies each angle as the Z rotation, drives the tick sound and ticker, and keeps a shared
 * handle that yields only the final angle. FinishSpinning computes a landing angle for a slot and
 * pushes it into angleToStop, which moves the service from constant spinning into an eased stop.
 * It returns the same handle, which completes when the wheel rests. StartSpinning must come first,
 * since it creates spinner.
 */
using System;
using DG.Tweening;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Sylania.RewardRoulette.Core.Domain;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using Garvotor.Utilities.Rx;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.Button;
using Sequence = DG.Tweening.Sequence;

namespace Garvotor.Sylania.RewardRoulette.UnityDelivery
{
    public class RewardRoulette : MonoBehaviour
    {
        private const float TimeToStop = 7f;
        /// <summary>
        /// Seven equal slots, so each covers 360/7 ≈ 51.43 degrees.
        /// </summary>
        private const int SlotCount = 7;
        [SerializeField] private Shared.UnityDelivery.Widgets.RouletteTicker rouletteTicker;
        [SerializeField] private AudioClip tickSound;

        private SpinRouletteService spinRouletteService;
        private SoundPlayer soundPlayer;
        private IObservable<Unit> spinner;
        /// <summary>
        /// Carries the landing angle from FinishSpinning into the running spin.
        /// </summary>
        private readonly ISubject<float> angleToStop = new Subject<float>();

        private void Awake()
        {
            spinRouletteService = new SpinRouletteService();
        }

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        public void StartSpinning()
        {
            var angle = transform.localEulerAngles.z;
            // Starts from the wheel's current angle at zero speed in the positive direction. Last
            // plus Share gives one run whose final angle every subscriber receives.
            spinner = spinRouletteService.Do(angle, 0, 1, AccumTimeline(), angleToStop)
                .Do(SetRotation)
                .Compose(UpdateTicker)
                .Last()
                .Share()
                .AsUnitObservable();
            // This eager subscription starts the animation now. Because of Share, FinishSpinning's
            // caller joins this same run instead of starting a second spin.
            spinner.Subscribe();
        }

        public IObservable<Unit> FinishSpinning(int slot)
        {
            Debug.Log("Stopping roulette at slot: " + slot);
            var angle = GetLandingAngle(slot);
            // The service takes only the first landing angle per spin.
            angleToStop.OnNext(angle);

            return spinner;
        }

        private void SetRotation(float angle)
        {
            transform.localRotation = Quaternion.Euler(0f, 0, angle);
        }

        private IObservable<Unit> UpdateTicker(IObservable<float> angles)
        {
            // Maps angles to slot indices and reacts only when the index changes. The sound plays
            // on every change, while the ticker moves at most once per 100 ms.
            return angles
                .Select(AngleToSlot)
                .DistinctUntilChanged()
                .Do(_ => soundPlayer.Play(tickSound))
                .ThrottleFirst(TimeSpan.FromMilliseconds(100))
                .Do(_ => rouletteTicker.Tick())
                .AsUnitObservable();
        }

        private float GetRotation()
        {
            return transform.localRotation.z;
        }

        private int AngleToSlot(float angle)
        {
            var slotAngle = 360f / SlotCount;
            // Example: 60 degrees gives floor(60 / 51.43) = 1.
            return Mathf.FloorToInt(angle / slotAngle);
        }

        private float GetLandingAngle(int slot)
        {
            // Distance to the next full turn plus the slot's offset.
            return toNext360Multiple(GetRotation()) + GetSlotAngle(slot);
        }

        private float toNext360Multiple(float value)
        {
            // Example: 100 gives 260, and 0 gives 360.
            return 360 - (value % 360);
        }

        private float GetSlotAngle(int slot)
        {
            var slotAngle = 360f / SlotCount;
            var halfSlotAngle = slotAngle / 2;
            var errorMargin = UnityEngine.Random.Range(-10f, 10f);
            // Example: slot 2 gives 3 × 51.43 + 25.71 ≈ 180, then ±10. The ±10 margin stays under
            // the 25.7 half-slot, so the result stays inside the slot.
            var angle = (slot + 1) * slotAngle + halfSlotAngle + errorMargin;
            return angle;
        }

        private static IObservable<Tuple<float, float>> AccumTimeline()
        {
            // Each frame emits (frame delta, time accumulated since subscription). For example,
            // deltas 0.016 and 0.017 give (0.016, 0.016) and then (0.017, 0.033).
            return Observable.EveryUpdate()
                .Select(_ => Time.deltaTime)
                .Scan(
                    Tuple.Create(0f, 0f),
                    (accum, t) => Tuple.Create(t, accum.Item2 + t)
                );
        }
    }

    /// <summary>
    /// Produces the wheel angle per frame in two phases: a windup spin that holds top speed, then
    /// an eased stop at a computed target.
    /// </summary>
    public class SpinRouletteService
    {
        /// <summary>
        /// Windup reaches 1800 degrees per second after 0.25 s. The stop phase adds 8 extra turns
        /// before landing.
        /// </summary>
        private readonly float windupTime = 0.25f;
        private readonly float windupFinalSpeed = 1800;
        private readonly int dampSpins = 8;

        public IObservable<float> Do(
            float startAngle,
            float startSpeed,
            float direction,
            IObservable<Tuple<float, float>> timeline,
            IObservable<float> finalAngle)
        {
            var windupDone = timeline
                .First(t => t.Item2 > windupTime);

            // Emits only once windup has passed and a landing angle has arrived, so the stop can
            // never begin during the first 0.25 s.
            var targetAngle = windupDone
                .CombineLatest(finalAngle.First(), (_, angle) => angle);

            // The windup spin runs until the target emits. Share lets damp read the same angles
            // instead of starting a second spin.
            var spin = StartSpin(timeline, startAngle, startSpeed, direction)
                .TakeUntil(targetAngle)
                .Share();

            // Pairs the last spin angle with the target and switches to the eased stop from that
            // angle.
            var damp = spin
                .CombineLatest(targetAngle, Tuple.Create)
                .SelectMany(tuple => DampSpin(timeline, tuple.Item1, tuple.Item2, direction));

            return Observable.Merge(spin, damp);
        }

        private IObservable<float> StartSpin(
            IObservable<Tuple<float, float>> timeline,
            float startAngle,
            float startSpeed,
            float direction)
        {
            var sign = Mathf.Sign(direction);
            // Speed goes from startSpeed toward 1800 as accumulated time reaches 0.25 s, and Lerp
            // clamps it there afterwards. Example: at 0.125 s and dt 0.02, speed is 900 and the
            // angle gains 18.
            return timeline
                .SelectTup((t, tAccum) => AngularSpeed(tAccum / windupTime, startSpeed, windupFinalSpeed, sign) * t)
                .Scan(startAngle, (angle, delta) => angle + delta);
        }

        private IObservable<float> DampSpin(
            IObservable<Tuple<float, float>> timeline,
            float startAngle,
            float finalAngle,
            float direction)
        {
            var dir = Mathf.Sign(direction);
            var targetAngle = CalculateTargetAngle(startAngle, finalAngle, dir);
            var totalTime = CalculateDampTime(startAngle, targetAngle, dir);

            return timeline
                .SelectTup((_, t) => DampEasing(startAngle, targetAngle, t / totalTime))
                .TakeWhile(angle => angle * dir < targetAngle * dir);
        }

        private float CalculateDampTime(float startAngle, float targetAngle, float direction)
        {
            var initAngle = DampEasing(startAngle, targetAngle, 0);
            // 0.016666668 is one sixtieth. The eased distance over that first fraction, divided by
            // windupFinalSpeed and the frame delta, sets the stop duration.
            var finalAngle = DampEasing(startAngle, targetAngle, 0.016666668f);

            var averageSpeed = (finalAngle - initAngle) / windupFinalSpeed;

            return direction * averageSpeed / Time.deltaTime;
        }

        private float CalculateTargetAngle(float startAngle, float finalAngle, float dir)
        {
            // Example: start 500, final 180, direction 1. That gives 2 extra rotations, (8 + 2) ×
            // 360 = 3600, and a target of 3780, which is at least 8 turns beyond the start.
            var extraRotations = Mathf.FloorToInt(Mathf.Abs(startAngle) / 360) + 1;
            var extraAngle = dir * (dampSpins + extraRotations) * 360;
            var moduleAngle = finalAngle - (dir > 0 ? 0 : 360);
            return extraAngle + moduleAngle;
        }

        private static float DampEasing(float startAngle, float targetAngle, float t)
        {
            return startAngle + (targetAngle - startAngle) * Utilities.Easings.QuintOut(t);
        }

        private static float AngularSpeed(float t, float windupStartSpeed, float windupFinalSpeed, float sign)
        {
            // Lerp clamps t to the range 0 to 1, so speed stays at the final value after windup.
            return Mathf.Lerp(windupStartSpeed * sign, windupFinalSpeed * sign, t);
        }
    }
}
