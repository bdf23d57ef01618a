/*
 * Holds a ping reply's id, and Is returns true when that id equals the given tracking id by
 * ordinal, case-sensitive comparison.
 */
namespace Quadevel.Core.Infrastructure.XMPP.Ping
{
    public class PingResult
    {       
        public PingResult(string trackingId)
        {
            TrackingId = trackingId;
        }

        private string TrackingId { get; set; }

        public bool Is(string trackingId)
        {
            return TrackingId.Equals(trackingId);
        }
    }
}
