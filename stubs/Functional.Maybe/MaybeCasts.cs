// Stands in for Functional.Maybe's Cast: a Maybe of one type as a Maybe of a derived type.
namespace Functional.Maybe
{
    public static class MaybeCasts
    {
        // Nothing when the value is absent or is not a TResult.
        public static Maybe<TResult> Cast<T, TResult>(this Maybe<T> maybe) where TResult : class
        {
            return maybe.HasValue ? (maybe.Value as TResult).ToMaybe() : Maybe<TResult>.Nothing;
        }
    }
}
