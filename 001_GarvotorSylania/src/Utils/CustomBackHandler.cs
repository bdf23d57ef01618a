/*
 * Reports through a bool whether a back action was handled.
 */
namespace Garvotor.Sylania.Utils
{
    public interface CustomBackHandler
    {
        bool BackHandled();
    }
}
