/*
 * Inventory currencies and power-ups, each tagged with the name used when reporting it to metrics.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shop.Domain
{
	public enum Currency
	{
		[MetricsName("gold")] Gold,
		[MetricsName("lives")] Lives,
		[MetricsName("pu_bomb")] Bombs,
		[MetricsName("pu_skip")] Skips,
		[MetricsName("pu_double_chance")] DoubleGuesses,
		[MetricsName("pu_extra_time")] ExtraTimes,
		[MetricsName("crowns_earned")] Crowns
	}
}
