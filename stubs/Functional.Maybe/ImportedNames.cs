// Stands in for the Functional library's names that some files import but take nothing from:
// the static classes Functional.F and Functional.ListExtensions, and the namespaces
// Functional.Maybe.Option and Functional.Maybe.MaybeExtensions (a namespace needs a type in it
// to be imported).
namespace Functional
{
    public static class F
    {
    }

    public static class ListExtensions
    {
    }
}

namespace Functional.Maybe.Option
{
    internal static class OptionNamespace
    {
    }
}

namespace Functional.Maybe.MaybeExtensions
{
    internal static class MaybeExtensionsNamespace
    {
    }
}
