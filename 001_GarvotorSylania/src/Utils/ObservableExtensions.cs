/*
 * Provides a subscription that runs callbacks once its source ends, and Do variants that run a
 * side effect only when a condition holds.
 */
using System;
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.Utils
{
    public class Subscription<T>
    {
        private readonly IDisposable disposable;
        private readonly List<Action> doOnFinish;
        private bool isFinished;

        protected Subscription() { }

        public Subscription(IObservable<T> source)
        {
            doOnFinish = new List<Action>();
            // Finally fires on completion, on error or on disposal. Subscribe starts the source at
            // once, so the source may finish before any DoOnFinish call is made.
            disposable = source.Finally(SetAsFinished).Subscribe();
        }

        public void DoOnFinish(Action action)
        {
            // An action registered after the source has finished runs immediately, so each caller
            // gets its callback whether it registers before or after the end.
            if (isFinished)
                action();
            else
                AddFinishAction(action);
        }

        private void SetAsFinished()
        {
            // This guard makes the registered actions run at most once, and clearing the list
            // afterwards releases them.
            if (isFinished)
                return;

            isFinished = true;
            doOnFinish.ForEach(action => action());
            doOnFinish.Clear();
        }

        private void AddFinishAction(Action action)
        {
            doOnFinish.Add(action);
        }
    }

    public static class ObservableExtensions
    {
        public static Subscription<T> SubscribeImproved<T>(this IObservable<T> source)
        {
            return new Subscription<T>(source);
        }

        public static IObservable<T> DoOnTrue<T>(this IObservable<T> source, Func<bool> result, Action<T> onNext)
        {
            // The condition is evaluated anew for each item when it is emitted, not once at
            // subscription.
            return source.Do(a => { if (result()) onNext(a); });
        }

        public static IObservable<T> DoOnFalse<T>(this IObservable<T> source, Func<bool> result, Action<T> onNext)
        {
            return source.Do(a => { if (!result()) onNext(a); });
        }

        /// <summary>
        /// The bool overloads test the emitted value itself and pass it on unchanged.
        /// </summary>
        public static IObservable<bool> DoOnTrue(this IObservable<bool> source, Action onNext)
        {
            return source.Do(value => { if (value) onNext(); });
        }

        public static IObservable<bool> DoOnFalse(this IObservable<bool> source, Action onNext)
        {
            return source.Do(value => { if (!value) onNext(); });
        }
    }
}
