// Stands in for UniRx's Cast with the result type alone named: each value of the stream is cast to TResult.
namespace UniRx
{
    public static class ObservableCastAdditions
    {
        public static IObservable<TResult> Cast<TResult>(this IObservable<object> source)
        {
            return source.Select(value => (TResult)value);
        }
    }
}
