/*
 * Three modules: Classic, Battle and Streaks.
 */
namespace Garvotor.Sylania.Loader.Infraestructure
{
    public enum Module
    {
        Classic,
        Battle,
        Streaks
    }
}
