/*
 * Runs a one-second countdown on the TextMeshPro label on this object. Show makes the label
 * visible and returns a sequence that writes each remaining value into the label's text as it is
 * emitted. Hide deactivates the object.
 */
using System;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Time
{
    [RequireComponent(typeof(TMPro.TextMeshProUGUI))]
    public class Timer : MonoBehaviour {
        private TMPro.TextMeshProUGUI timer;

        void Awake()
        {
            timer = GetComponent<TMPro.TextMeshProUGUI>();
        }

        private static IObservable<long> Counter(long seconds)
        {
            // StartWith gives an immediate tick. Each tick decrements the captured count before
            // emitting, so 3 yields 2 at once, then 1 and 0 a second apart, and the sequence ends
            // on -1 after about three seconds.
            return Observable.Timer(TimeSpan.FromSeconds(1))
                .Repeat()
                .StartWith(0)
                .Do(_ => seconds--)
                .Select(_ => seconds)
                .TakeWhile(remainingTime => remainingTime >= 0);
        }

        public IObservable<long> Show(long remainingSeconds)
        {
            timer.gameObject.SetActive(true);
            // The text changes only while something subscribes to the returned sequence.
            return StartCounting(remainingSeconds).Do(SetTime);
        }

        public static IObservable<long> StartCounting(long remainingSeconds)
        {
            return Counter(remainingSeconds);
        }

        private void SetTime(long time)
        {
            timer.text = StringTimeFormatter.Format(time);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
