// Stands in for Functional.Maybe's MaybeFunctional: plain (not extension) functions, for files that
// import it with `using static` and name them bare, as in `Where(IsSomething)` or `ToMaybe(value)`
// (an extension method imported that way can't be named bare).
namespace Functional.Maybe
{
    public static class MaybeFunctional
    {
        public static Maybe<T> ToMaybe<T>(T value)
        {
            return value.ToMaybe();
        }

        public static bool IsSomething<T>(Maybe<T> maybe)
        {
            return maybe.HasValue;
        }
    }
}
