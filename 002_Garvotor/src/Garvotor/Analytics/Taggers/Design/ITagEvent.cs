/*
 * Tag event receiver with an Id; its TagEvent method has the same signature as the TagEvent
 * delegate.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics.Taggers.Design
{
    public interface ITagEvent
    {
        string Id { get; }
        void TagEvent(string eventKey, Properties properties);
    }
}
