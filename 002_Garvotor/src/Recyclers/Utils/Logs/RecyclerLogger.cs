/*
 * Declares a logger that accepts any number of message strings, and names three logger kinds.
 */
namespace Recyclers.Utils.Logs
{
    public interface RecyclerLogger
    {
        void Log(params string[] message);
    }

    public enum RecyclerLoggerType
    {
        IO, Unity, Null
    }
}
