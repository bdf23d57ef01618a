/*
 * Carries setup data that it applies to a presenter of type T.
 */
namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
    public interface ViewBundle<T>
    {
        void Apply (T presenter);
    }
}
