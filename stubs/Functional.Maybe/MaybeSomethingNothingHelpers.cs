// Stands in for Functional.Maybe's MaybeSomethingNothingHelpers.
namespace Functional.Maybe
{
    public static class MaybeSomethingNothingHelpers
    {
        public static bool IsSomething<T>(this Maybe<T> maybe)
        {
            return maybe.HasValue;
        }

        public static bool IsNothing<T>(this Maybe<T> maybe)
        {
            return !maybe.HasValue;
        }
    }
}
