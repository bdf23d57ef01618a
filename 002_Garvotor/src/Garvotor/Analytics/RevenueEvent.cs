/*
 * Callback shape for reporting a revenue event together with its properties.
 */
using Garvotor.Analytics.Data;

namespace Garvotor.Analytics
{
    public delegate void RevenueEvent(RevenueProperties revenueProperties);
}
