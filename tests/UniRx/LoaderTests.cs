/*
 * Exercises ShowLoading and ShowLoadingIfTakesLongerThan against a CountingLoader that tallies
 * Begin and End calls. The tests push values into Subjects by hand, or let Timers fire through the
 * frame loop. They check that the loader begins on subscription and ends once per subscription,
 * whether by completion, error or disposal. The delayed variant should show the loader only when
 * its wait fires before the work is done, and should hand back the work's value combined with the
 * wait's.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Rx
{
    /// <summary>Loader's helpers rest on the Rx rules of the UniRx replacement: subscription, termination, disposal, timers.</summary>
    public class LoaderTests
    {
        /// <summary>
        /// SetupObservable hands its source back unchanged, so only the helpers' own operators
        /// shape what the tests observe.
        /// </summary>
        private sealed class CountingLoader : LoaderView
        {
            public int Begins;
            public int Ends;

            public IObservable<T> SetupObservable<T>(IObservable<T> source)
            {
                return source;
            }

            public void Begin()
            {
                Begins++;
            }

            public void End()
            {
                Ends++;
            }
        }

        [Fact]
        public void ShowLoadingBeginsOnSubscribeHoldsValuesForTheExtraWorkAndEndsWhenAllIsDone()
        {
            var loader = new CountingLoader();
            var source = new Subject<int>();
            var extraWork = new Subject<Unit>();
            var received = new List<int>();
            var completed = false;

            // The second argument maps each source value to extra work, and the value 7 is held
            // back until that work emits.
            source.ShowLoading(loader, _ => extraWork).Subscribe(received.Add, () => completed = true);
            Assert.Equal(1, loader.Begins);

            source.OnNext(7);
            Assert.Empty(received);
            extraWork.OnNext(Unit.Default);
            Assert.Equal(new[] { 7 }, received);

            // Completion needs both the source and the extra work to finish, and the loader ends
            // only when the whole chain is done.
            source.OnCompleted();
            Assert.False(completed);
            Assert.Equal(0, loader.Ends);
            extraWork.OnCompleted();
            Assert.True(completed);
            Assert.Equal(1, loader.Begins);
            Assert.Equal(1, loader.Ends);
        }

        [Fact]
        public void ShowLoadingEndsExactlyOncePerSubscriptionOnErrorAndOnDisposal()
        {
            var loader = new CountingLoader();
            System.Exception error = null;

            // Throw fails as soon as it is subscribed, so Begin and End have both run by the next
            // assertion.
            Observable.Throw<int>(new System.InvalidOperationException("no server"))
                .ShowLoading(loader)
                .Subscribe(_ => { }, e => error = e);
            Assert.IsType<System.InvalidOperationException>(error);
            Assert.Equal(1, loader.Begins);
            Assert.Equal(1, loader.Ends);

            var pending = new Subject<int>();
            var subscription = pending.ShowLoading(loader).Subscribe();
            Assert.Equal(2, loader.Begins);
            Assert.Equal(1, loader.Ends);

            // Disposing twice and then feeding the subject must still add exactly one End for this
            // subscription and no further Begin.
            subscription.Dispose();
            subscription.Dispose();
            pending.OnNext(1);
            pending.OnCompleted();
            Assert.Equal(2, loader.Begins);
            Assert.Equal(2, loader.Ends);
        }

        [Fact]
        public void ShowLoadingIfTakesLongerThanShowsTheLoaderOnlyFromTheWaitUntilTheWorkIsDone()
        {
            FrameLoop.Reset();
            var loader = new CountingLoader();
            var work = Observable.Timer(System.TimeSpan.FromSeconds(2)).Select(_ => "sent");
            var wait = Observable.Timer(System.TimeSpan.FromSeconds(0.5));
            Tuple<string, long> result = null;

            // Tuple.Create pairs the work's value with the wait timer's value, and a one-shot
            // Timer emits 0, hence the 0L in the expected tuple.
            work.ShowLoadingIfTakesLongerThan(wait, Tuple.Create, loader).Subscribe(r => result = r);

            // At 0.4 s the 0.5 s wait has not fired, so there is no loader. By 0.6 s it has fired
            // while the 2 s work is still running.
            FrameLoop.RunSeconds(0.4f);
            Assert.Equal(0, loader.Begins);
            FrameLoop.RunSeconds(0.2f);
            Assert.Equal(1, loader.Begins);
            Assert.Equal(0, loader.Ends);
            Assert.Null(result);

            // The total of 2.1 s passes the 2 s work, which ends the loader and delivers the
            // combined result.
            FrameLoop.RunSeconds(1.5f);
            Assert.Equal(1, loader.Ends);
            Assert.Equal(Tuple.Create("sent", 0L), result);
        }

        [Fact]
        public void ShowLoadingIfTakesLongerThanEndsTheLoaderWhenSlowWorkFails()
        {
            FrameLoop.Reset();
            var loader = new CountingLoader();
            var work = Observable.Timer(System.TimeSpan.FromSeconds(2))
                .SelectMany(_ => Observable.Throw<string>(new System.InvalidOperationException("no server")));
            var wait = Observable.Timer(System.TimeSpan.FromSeconds(0.5));
            System.Exception error = null;

            work.ShowLoadingIfTakesLongerThan(wait, Tuple.Create, loader).Subscribe(_ => { }, e => error = e);

            // 2.5 s covers both the 0.5 s wait and the failure at 2 s, so the loader that began
            // must have ended on the error.
            FrameLoop.RunSeconds(2.5f);
            Assert.IsType<System.InvalidOperationException>(error);
            Assert.Equal(1, loader.Begins);
            Assert.Equal(1, loader.Ends);
        }

        [Fact]
        public void ShowLoadingIfTakesLongerThanGivesQuickWorkItsResultAfterTheWaitWithoutALoaderLeftOn()
        {
            FrameLoop.Reset();
            var loader = new CountingLoader();
            var wait = Observable.Timer(System.TimeSpan.FromSeconds(0.5));
            Tuple<string, long> result = null;

            // Return finishes at once, well before the wait, yet the result only arrives when the
            // wait fires at 0.5 s. Equal counts mean that any loader which began was also ended.
            Observable.Return("sent").ShowLoadingIfTakesLongerThan(wait, Tuple.Create, loader)
                .Subscribe(r => result = r);

            FrameLoop.RunSeconds(0.4f);
            Assert.Null(result);
            FrameLoop.RunSeconds(0.2f);
            Assert.Equal(Tuple.Create("sent", 0L), result);
            Assert.Equal(loader.Begins, loader.Ends);
        }
    }
}
