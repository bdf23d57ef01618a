/*
 * Names the possible move-tile origins for presenters: none, first or last.
 */
using Recyclers.Utils.Logs;
namespace Recyclers.Infraestructure.Presenters
{
    public enum MoveTileFrom
    {
        None, First, Last
    }
}
