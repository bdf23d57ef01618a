/*
 * Error event callback receiving a message string.
 */
namespace Quadevel.Core.Infrastructure.Events
{
    public interface IErrorEvents
    {
        void OnError(string message);
    }
}
