/*
 * Two referral sources, tagged with the MetricsName strings "home" and "popup".
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public enum MissionReferral
    {
        [MetricsName("home")] Home,
        [MetricsName("popup")] Popup
    }
}
