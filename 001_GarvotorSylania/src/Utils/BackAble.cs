/*
 * Single-method contract for types that react to a back action.
 */
namespace Garvotor.Sylania.Utils
{
    public interface BackAble
    {
        void OnBack();
    }
}
