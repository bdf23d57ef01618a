using System;
using UniRx;

namespace ItemRequests.Core.Extensions
{
    public static class ObservableExtensions
    {
        /// <summary>
        /// Passes on only the first source value and then completes. If the source completes with
        /// no value, the fallback is used.
        /// </summary>
        public static IObservable<T> SwitchIfEmpty<T>(this IObservable<T> source, Func<IObservable<T>> other)
        {
            return new SwitchIfEmptyObservable<T>(source, other);
        }
        
        private class SwitchIfEmptyObservable<T> : IObservable<T>{
            private readonly IObservable<T> source;
            private readonly Func<IObservable<T>> other;
			
            public SwitchIfEmptyObservable(IObservable<T> source, Func<IObservable<T>> other) {
                this.source = source;
                this.other = other;
            }
			
            public IDisposable Subscribe(IObserver<T> observer){
                var hasValue = false;
                var disposables = new CompositeDisposable();
                disposables.Add(source.Subscribe(
                    value => {
                        if(hasValue)
                            return;
                        hasValue = true;
                        observer.OnNext(value);
                        observer.OnCompleted();
                    },
                    observer.OnError,
                    () =>{
                        if(!hasValue) {
                            // The fallback is built only here, so no fallback work starts when the
                            // source produced a value.
                            var newSource = other();
                            disposables.Add(newSource.Subscribe(observer.OnNext, observer.OnError, observer.OnCompleted));
                        }
                    }));
                return disposables;
            }
        }
    }
}
