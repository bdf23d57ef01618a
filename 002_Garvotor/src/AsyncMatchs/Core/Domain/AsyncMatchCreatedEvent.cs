/*
 * Event that records an async match creation: the clan, the requesting user and the target. All
 * three are set once in the constructor and are read-only to other code.
 */
namespace AsyncMatchs.Core.Domain
{
	public class AsyncMatchCreatedEvent
	{
        public AsyncMatchCreatedEvent(string clanId, string requestBy, string target)
        {
            ClanId = clanId;
            RequestBy = requestBy;
            Target = target;
        }

        public string RequestBy { get; private set; }

        public string Target { get; private set; }
        
        public string ClanId { get; private set; }
    }
}
