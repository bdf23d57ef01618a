/*
 * Callback shape for tagging a named event together with its properties.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics
{
    public delegate void TagEvent(string eventKey, Properties properties);
}
