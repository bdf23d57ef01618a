// Stands in for Functional.Maybe's MaybeConvertions: values (null meaning Nothing) to Maybe.
namespace Functional.Maybe
{
    public static class MaybeConvertions
    {
        public static Maybe<T> ToMaybe<T>(this T value)
        {
            return value == null ? Maybe<T>.Nothing : new Maybe<T>(value);
        }

        public static Maybe<T> ToMaybe<T>(this T? value) where T : struct
        {
            return value.HasValue ? new Maybe<T>(value.Value) : Maybe<T>.Nothing;
        }
    }
}
