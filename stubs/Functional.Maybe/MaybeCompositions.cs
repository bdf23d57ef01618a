// Stands in for Functional.Maybe's MaybeCompositions: a Maybe with a fallback value.
namespace Functional.Maybe
{
    public static class MaybeCompositions
    {
        public static Maybe<T> Or<T>(this Maybe<T> maybe, T orElse)
        {
            return maybe.HasValue ? maybe : orElse.ToMaybe();
        }
    }
}
