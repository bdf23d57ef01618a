/*
 * Two referral sources, tagged with the MetricsName strings "home" and "popup".
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Quests.Infrastructure
{
    public enum QuestsReferral
    {
        [MetricsName("home")] Home,
        [MetricsName("popup")] Popup
    }
}
